/*
 * Destroys its GameObject once `counter` has built up `timer` seconds of frame time, 10 by
 * default.
 */
using UnityEngine;

public class AlertBox : MonoBehaviour
{
    [SerializeField]
    private float timer = 10;

    private float counter;

    private void Update()
    {
        if (counter >= timer) Destroy(gameObject);

        counter += Time.deltaTime;
    }
}
