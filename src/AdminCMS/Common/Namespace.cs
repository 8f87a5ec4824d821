// Imported by PopupGift.cs, which uses none of its types.
namespace AdminCMS.Common
{
}
