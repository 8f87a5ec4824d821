using UnityEngine;

// Test-mode panel on a table, opened by GeneralBoardController.showTestDealCardPanel; it has no
// behaviour of its own in the client code.
public class PopupSetCard : MonoBehaviour
{
}
