/*
 * Flies this carrier to the delivery z and back over two yoyo loops of 2 seconds each, launching
 * one package on arrival.
 */
using DG.Tweening;
using SoundPlayer;
using UnityEngine;

public class YeetHL : MonoBehaviour
{
    [SerializeField] private Transform deliveryTransform;
    [SerializeField] private YeetBoiManager yeetManager;
    [SerializeField] private EntitySoundPlayer soundPlayer;
    
    private bool isDelivert;

    public void TransportPackage()
    {
        isDelivert = false;
        soundPlayer.PlaySound(SoundType.YeetEngine);
        transform.DOMoveZ(deliveryTransform.position.z, 2f).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo).OnUpdate(() =>
        {
            // The flag limits each trip to one launch, since the arrival check stays true over
            // several frames near the turn.
            if (transform.position.z >= deliveryTransform.position.z - 0.01f && !isDelivert)
            {
                soundPlayer.PlaySound(SoundType.Yeet);
                soundPlayer.PlaySound(SoundType.YeetEngine);

                isDelivert = true;
                yeetManager.Yeet();
            }
        });
    }
}
