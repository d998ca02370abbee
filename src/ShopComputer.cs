/*
 * Lets the player open the shop from a computer. The shop panel is hidden in `Awake`. Interacting
 * shows it, stops player movement and frees the cursor so the panel can be used.
 */
using BelviLin.FirstPersonController;
using UnityEngine;

public class ShopComputer : Interactable
{
    [SerializeField]
    private GameObject shopUI;

    FirstPersonController _player;
    protected override void Awake()
    {
        base.Awake();
        shopUI.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
        // The player is looked up in `Start` so it can be stopped when the shop opens.
        _player = FindObjectOfType<FirstPersonController>();
    }

    public override void OnFocus()
    {
        _interactionUI.UpdateNotation("E - Open shop");
    }

    public override void OnInteract()
    {
        shopUI.SetActive(true);
        _player.canMove = false;
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
    }

    public override void OnLoseFocus()
    {
        // Called with no argument, this clears the prompt.
        _interactionUI.UpdateNotation();
    }
}
