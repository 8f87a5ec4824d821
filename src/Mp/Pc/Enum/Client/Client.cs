// Named by PanelGeneral's using; none of the types it needs lives here.
namespace Mp.Pc.Enum.Client
{
}
