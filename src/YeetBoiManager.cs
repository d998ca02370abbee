/*
 * Launches a fresh package instance from this object's position with a randomized upward arc in
 * one of four fixed world directions. In the editor, it also draws the nominal launch direction as
 * a gizmo.
 */
using UnityEngine;

public class YeetBoiManager : MonoBehaviour
{
    [SerializeField] private YeetDirection yeetDirection;
    private Vector3 yeetVector;

    [Header("Yeeting")]
    [SerializeField] private GameObject yeetPackage;
    [SerializeField, Range(1, 150)] private float yeetForce;
    public void Yeet()
    {
        switch (yeetDirection)
        {
            case YeetDirection.Front:
                // Direction is 1.3 to 2 up plus one unit horizontally, with ±0.2 sideways jitter
                // on the perpendicular axis; these are world axes, not this object's rotation.
                yeetVector = new Vector3(0, Random.Range(1.3f, 2f), 0) + Vector3.forward + new Vector3(Random.Range(-0.2f, 0.2f), 0, 0);
                break;
            case YeetDirection.Back:
                yeetVector = new Vector3(0, Random.Range(1.3f, 2f), 0) + Vector3.back + new Vector3(Random.Range(-0.2f, 0.2f), 0, 0);
                break;
            case YeetDirection.Right:
                yeetVector = new Vector3(0, Random.Range(1.3f, 2f), 0) + Vector3.right + new Vector3(0, 0, Random.Range(-0.2f, 0.2f));
                break;
            case YeetDirection.Left:
                yeetVector = new Vector3(0, Random.Range(1.3f, 2f), 0) + Vector3.left + new Vector3(0, 0, Random.Range(-0.2f, 0.2f));
                break;
        }

        // Random integer Euler angles from 0 to 359 give each package a random starting
        // orientation.
        var yeetObj = Instantiate(yeetPackage, transform.position, Quaternion.Euler(Random.Range(0,360), Random.Range(0,360), Random.Range(0,360)));
        // Example: yeetForce 10, Front with up 1.5 and no jitter gives (0, 1.5, 1) * 1000 = (0,
        // 1500, 1000).
        yeetObj.GetComponent<Rigidbody>().AddForce(yeetVector * yeetForce * 100);
    }
    
    
    #region Debug
    
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, .1f);
        
        switch (yeetDirection)
        {
            case YeetDirection.Front:
                // The preview uses a fixed 45-degree arc without the random terms; it overwrites
                // yeetVector, which Yeet recomputes before use.
                yeetVector = Vector3.up + Vector3.forward;
                break;
            case YeetDirection.Back:
                yeetVector = Vector3.up + Vector3.back;
                break;
            case YeetDirection.Right:
                yeetVector = Vector3.up + Vector3.right;
                break;
            case YeetDirection.Left:
                yeetVector = Vector3.up + Vector3.left;
                break;
        }
        
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(transform.position, transform.position + yeetVector);
        Gizmos.color = Color.magenta;
        Gizmos.DrawSphere(transform.position + yeetVector, .2f);
    }
    
    #endregion
}
