/*
 * Holds a reference to the check icon object and has no behaviour of its own.
 */
using UnityEngine;
public class CheckboxItem : MonoBehaviour
{
    public GameObject iconChecked;
}
