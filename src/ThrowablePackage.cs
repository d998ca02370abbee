/*
 * Carryable package with three states: free or thrown packages can be picked up, and collected
 * ones follow the camera and can be thrown. Picking up disables gravity and tweens the package to
 * a hold point in front of the camera. Only when that tween finishes does the state switch to
 * collected, which makes Update pin the package there each frame. Throwing re-enables gravity and
 * pushes the package along the camera's view. A thrown package that hits an object tagged Trash
 * spawns particles, shrinks and is destroyed.
 */
using DG.Tweening;
using UnityEngine;
using SoundPlayer;

public class ThrowablePackage : Interactable
{
    [SerializeField] private PackageState packageState;
    [SerializeField] private GameObject destroyParticle;
    
    private Transform _camera;
    private EntitySoundPlayer _soundPlayer;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        
        // Takes the first camera found as the view the package is held against.
        _camera = FindObjectOfType<Camera>().transform;
        _soundPlayer = transform.GetComponentInChildren<EntitySoundPlayer>();
    }
    
    public override void OnFocus()
    {
        if (packageState == PackageState.free || packageState == PackageState.thrown)
        {
            _interactionUI.UpdateNotation("E - pick up");
            return;
        }
        
        if (packageState == PackageState.collected)
        {
            _interactionUI.UpdateNotation("E - throw");
        }
    }

    public override void OnInteract()
    {
        if (packageState == PackageState.free || packageState == PackageState.thrown)
        {
            gameObject.GetComponent<Rigidbody>().useGravity = false;
            transform.DORotate(_camera.rotation.eulerAngles, 0.3f);
            // Hold point is one unit along camera forward and 0.2 below, the same spot Update
            // keeps it at.
            transform.DOMove(_camera.position + _camera.forward - Vector3.up * 0.2f, 0.5f).OnComplete(() =>
            {
                SwitchState(PackageState.collected);
            });
        }
        else if(packageState == PackageState.collected)
        {
            _interactionUI.UpdateNotation("E - pick up");
            SwitchState(PackageState.thrown);
            gameObject.GetComponent<Rigidbody>().useGravity = true;
            // Force is 2 * 20 * 100 = 4000 along the view direction, applied once with the default
            // force mode.
            gameObject.GetComponent<Rigidbody>().AddForce(_camera.forward * (2 * 20f * 100));
        }
    }

    public override void OnLoseFocus()
    {
        _interactionUI.UpdateNotation(null);
    }

    private void Update()
    {
        if (packageState == PackageState.collected)
        {
            transform.position = _camera.position + _camera.forward - Vector3.up * 0.2f;
            transform.rotation = _camera.rotation;
        }
    }

    private void SwitchState(PackageState state)
    {
        packageState = state;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (!other.gameObject.CompareTag("Trash")) return;
        #region Sounds
        
        _soundPlayer.PlaySound(SoundType.DropPackage);
        
        #endregion
        if (packageState == PackageState.thrown)
        {
            Instantiate(destroyParticle, transform.position, Quaternion.identity);
            transform.DOScale(Vector3.zero, 0.2f).OnComplete(() => Destroy(gameObject));
        }
    }
}
