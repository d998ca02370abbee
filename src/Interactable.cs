/*
 * Base for anything the player can focus on and use. `Awake` puts the object on the "Interactable"
 * layer and `Start` stores the `InteractionUI` singleton, so subclasses that override these must
 * call the base versions.
 */
using UnityEngine;

public abstract class Interactable : MonoBehaviour
{

    protected InteractionUI _interactionUI;


    public abstract void OnInteract();
    public abstract void OnFocus();
    public abstract void OnLoseFocus();

    protected virtual void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer("Interactable");
    }

    protected virtual void Start()
    {
        _interactionUI = InteractionUI.I;
    }
}
