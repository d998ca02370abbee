/*
 * Prints each focus, lose-focus and interact call with the object's name, to check that
 * interaction events arrive.
 */
using UnityEngine;

public class TestInteractable : Interactable
{
    public override void OnInteract()
    {
        print($"OnInteract: {name}");
    }
    public override void OnFocus()
    {
        print($"OnFocus: {name}");
    }
    public override void OnLoseFocus()
    {
        print($"OnLoseFocus: {name}");
    }
}
