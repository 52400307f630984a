/*
 * Per-prefab data read by the obstacle manager: x length and pickup anchor.
 */
using UnityEngine;


public class ObstacleModule : MonoBehaviour
{
    public float boundSize;
    public bool isLand;
    public Transform pickupSpawner;

    // Use this for initialization
    void Start()
    {

    }

}
