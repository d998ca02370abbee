/*
 * Runs the shop panel. It loads the shared inventory asset, refreshes every ShopItem under parent
 * with its matching entry and root affordability, and handles purchases: it checks the cost,
 * applies effects per item type, deducts roots and shows messages. Weapons are disabled while the
 * panel is enabled.
 */
using System;
using BelviLin.FirstPersonController;
using Roots.Player;
using SoundPlayer;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace Roots.Inventory {
public class ShopManager: MonoBehaviour {
    [SerializeField] private RectTransform parent;
    [SerializeField] private TMP_Text rootCount;

    [Header("Alerts")]
    [SerializeField] private Transform alertPanel;
    [SerializeField] private GameObject alterBoxPrefab;
    [SerializeField] private GameObject messageBoxPrefab;

    private InventorySO _inventory;
    private FirstPersonController _player;

    private void Awake() {
        // Loads the asset named "inventory" from a Resources folder; Awake runs before OnEnable,
        // so it is ready for the first LoadItems.
        _inventory = (InventorySO)Resources.Load("inventory");
    }

    private void Start() {
        _player = FindObjectOfType<FirstPersonController>();
        LoadItems();
    }

    /// <summary>
    /// Refreshes each time the shop opens. On the first opening, Start refreshes again.
    /// </summary>
    private void OnEnable() {
        LoadItems();
        WeaponsHolder.I.canWeapon = false;
    }

    void OnDisable()
    {
        WeaponsHolder.I.canWeapon = true;
    }

    public void LoadItems() {
        rootCount.text = _inventory.rootCount.ToString();
        var items = parent.GetComponentsInChildren<ShopItem>();

        // Each ShopItem is matched with every entry of the same type; if several match, the last
        // one shown wins.
        foreach (var i in items) {
            i.manager = this;
            foreach (var j in _inventory.itemList) {
                if (j.itemType == i.type) {
                    i.UpdateContent(j, _inventory.rootCount);
                }
            }
        }
    }

    /// <summary>
    /// Applies to each entry of the given type. Affordability is checked first, then the
    /// type-specific effects, then roots are deducted. A healthpack at full health returns early,
    /// with no charge and no refresh.
    /// </summary>
    public void PurchaseItem(InventoryItemType type) {
        foreach (var item in _inventory.itemList) {
            if (item.itemType == type) {
                if (_inventory.rootCount < item.cost) {
                    ThrowAlert("not enough roots");
                    return;
                }

                // default(InventoryItemType) is the enum's zero value, so that type also starts
                // evil root spawning.
                if (type == InventoryItemType.Shovel || type == default(InventoryItemType) ||
                    type == InventoryItemType.FartCannon) {
					GameManager.instance.ActivateEvilRootSpawn();
                }

                if (type == InventoryItemType.FartCannon) {
                    GlobalSoundPlayer.I.PlaySound(SoundType.GotFartCannon, false, new SoundType[] { SoundType.LevelMusic }, 2.5f);
                }

                if (type == InventoryItemType.Booster) {
                    GameManager.instance.boosterActive = true;
                }

                if (type == InventoryItemType.Healthpack) {
                    if(!GameObject.FindWithTag("Player").GetComponent<PlayerHealthManager>().HealPlayer(1)) return;
                }

                GetComponentInChildren<EntitySoundPlayer>().PlaySound(SoundType.RootCollected);

                _inventory.rootCount -= item.cost;
                // Single-purchase items are marked bought, which disables their button on the next
                // refresh.
                if (!item.multiPuchaseable) item.purchased = true;
                ThrowMessage("purchased item");
            }
        }

        LoadItems();
    }

    private void ThrowAlert(string message) {
        GameObject alert = Instantiate(alterBoxPrefab, alertPanel);
        alert.GetComponentInChildren<TMP_Text>().text = message;
    }

    private void ThrowMessage(string message) {
        GameObject alert = Instantiate(messageBoxPrefab, alertPanel);
        alert.GetComponentInChildren<TMP_Text>().text = message;
    }

    /// <summary>
    /// Relocks and hides the cursor and lets the player move again.
    /// </summary>
    public void CloseShop() {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        _player.canMove = true;
    }
}
}
