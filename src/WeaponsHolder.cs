/*
 * Singleton that equips one tool at a time from number keys and triggers its attack on the attack
 * key. Update handles attacks first, then switching, and does nothing while canWeapon is false.
 * Two flags gate input. _isEquipping is set while a newly chosen tool slides from
 * weaponEquipStartPosition to its scene position. _isUsing is set on attack and cleared only when
 * the tool raises UseDone, which the holder subscribes to for the current tool alone.
 */
using DG.Tweening;
using Roots.Inventory;
using UnityEngine;

public class WeaponsHolder : MonoBehaviour
{
    public static WeaponsHolder I { get; private set; }

    [SerializeField] private float equipTime;
    [SerializeField] private Vector3 weaponEquipStartPosition;

    [Header("Tool Refs")]
    [SerializeField] private GameObject shovelRef;
    private Vector3 _shovelTargetPosition;
    [SerializeField] private GameObject axeRef;
    private Vector3 _axeTargetPosition;
    [SerializeField] private GameObject gunRef;
    private Vector3 _gunTargetPosition;
    [SerializeField] private KeyCode attackKey = KeyCode.Mouse0;

    [Header("InventorySO Ref")]
    [SerializeField] private InventorySO inventory;
    
    public bool canWeapon = true;
    
    private Tool _currentTool;
    
    private bool _isEquipping;
    private bool _isUsing;
    private void Awake()
    {
        if (I == null)
        {
            I = this;
        }
        else
        {
            Destroy(this);
        }
        
        // Each tool's placed local position becomes its equip target, since HandleEquip moves the
        // tool to the start position first.
        _shovelTargetPosition = shovelRef.transform.localPosition;
        _axeTargetPosition = axeRef.transform.localPosition;
        _gunTargetPosition = gunRef.transform.localPosition;
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (!canWeapon) return;
        
        HandleUseTool();
        HandleSwitchTool();
    }

    private void HandleSwitchTool()
    {
        if (_isUsing || _isEquipping) return;
        
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // The key is ignored if any inventory entry of this tool type is still unpurchased;
            // with no matching entry at all, the tool is allowed.
            foreach (InventoryItem item in inventory.itemList)
            {
                if (item.itemType == InventoryItemType.Shovel && !item.purchased) return;
            }
            
            // Hides the old tool and drops its UseDone handler before choosing the next one.
            if (_currentTool != null)
            {
                _currentTool.gameObject.SetActive(false);
                _currentTool.UseDone -= OnUseDone;
            }
            
            // Pressing the key of the tool already held unequips it, leaving no tool, so attacks
            // are ignored until another is chosen.
            if (_currentTool is Shovel)
            {
                _currentTool.gameObject.SetActive(false);
                _currentTool = null;
                return;
            }
            
            _currentTool = shovelRef.GetComponent<Tool>();
            _currentTool.UseDone += OnUseDone;
            
            HandleEquip();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            foreach (InventoryItem item in inventory.itemList)
            {
                if (item.itemType == InventoryItemType.Axe && !item.purchased) return;
            }
            
            if (_currentTool != null)
            {
                _currentTool.gameObject.SetActive(false);
                _currentTool.UseDone -= OnUseDone;
            }

            if (_currentTool is Axe)
            {
                _currentTool.gameObject.SetActive(false);
                _currentTool = null;
                return;
            }
            
            _currentTool = axeRef.GetComponent<Tool>();
            _currentTool.UseDone += OnUseDone;
            
            HandleEquip();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            foreach (InventoryItem item in inventory.itemList)
            {
                if (item.itemType == InventoryItemType.FartCannon && !item.purchased) return;
            }
            
            if (_currentTool != null)
            {
                _currentTool.gameObject.SetActive(false);
                _currentTool.UseDone -= OnUseDone;
            }
            
            if (_currentTool is FartCannon)
            {
                _currentTool.gameObject.SetActive(false);
                _currentTool = null;
                return;
            }
            
            _currentTool = gunRef.GetComponent<Tool>();
            _currentTool.UseDone += OnUseDone;
            
            HandleEquip();
        }
    }

    private void HandleEquip()
    {
        _isEquipping = true;
        // Kills a running equip tween on this tool before it is repositioned.
        _currentTool.transform.DOKill();
        
        _currentTool.transform.localPosition = weaponEquipStartPosition;
        _currentTool.gameObject.SetActive(true);

        var targetPos = Vector3.zero;
        
        // The type pattern picks the stored target; a tool matching none of the three cases slides
        // to the holder's origin.
        switch (_currentTool)
        {
            case Shovel:
                targetPos = _shovelTargetPosition;
                break;
            case Axe:
                targetPos = _axeTargetPosition;
                break;
            case FartCannon:
                targetPos = _gunTargetPosition;
                break;
        }
        
        _currentTool.transform.DOLocalMove(targetPos, equipTime).OnComplete(() => _isEquipping = false);
    }

    private void HandleUseTool()
    {
        // An attack needs a tool and no attack or equip in progress; holding the key does not
        // repeat, because only the press frame counts.
        if(Input.GetKeyDown(attackKey) && _currentTool != null && !_isUsing && !_isEquipping)
        {
            _isUsing = true;
            _currentTool.Use();
        }
    }

    /// <summary>
    /// Reopens attacking and switching; a tool that never raises UseDone would keep both locked.
    /// </summary>
    private void OnUseDone()
    {
        _isUsing = false;
    }
}
