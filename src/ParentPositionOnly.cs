/*
 * Each LateUpdate, after the frame's movement has run, pins an object's x to the player or to a
 * parent transform plus an offset, keeping its starting y and z unless a flag says otherwise. With
 * follow set, it instead drifts along its own x at 50 units per second.
 */
using UnityEngine;


public class ParentPositionOnly : MonoBehaviour {

    GameObject player;
    Vector3 skyPos;
    Transform gameObjectTransform;
    public bool follow;
    public float offset;
    public float yOffset;
    public float zOffset;
    public Transform parent;
    public bool followAllAxis = false;
    public bool followZaxis = false;
    float playerPos;
    PlayerScript ps;

    // Use this for initialization
    void Start () {

        player = GameObject.FindWithTag("1");
        ps = player.GetComponent<PlayerScript>();

        // The start position is kept as skyPos, and every axis that does not follow is taken from
        // it.
        skyPos = transform.position;
        gameObjectTransform = GetComponent<Transform>();
    }


    // Update is called once per frame
    void LateUpdate () {

        if (!follow)
        {
            if (parent == null)
            {
                playerPos = PlayerScript.Instance.playerPos;
                gameObjectTransform.position = new Vector3(playerPos + offset, skyPos.y, skyPos.z);
            }
            else
            {
                // followAllAxis is checked first, so with both flags set y follows and z stays
                // fixed.
                if (followAllAxis)
                {
                    gameObjectTransform.position = new Vector3(parent.transform.position.x + offset, parent.transform.position.y + yOffset, skyPos.z);
                }
                else
                {
                    if (followZaxis)
                    {
                        gameObjectTransform.position = new Vector3(parent.transform.position.x + offset, skyPos.y, parent.transform.position.z + zOffset);
                    }
                    else
                    {
                        gameObjectTransform.position = new Vector3(parent.transform.position.x + offset, skyPos.y, skyPos.z);
                    }                  
                }                
            }            
        }else
        {
            // Translate works in local space, so the drift follows the object's own rotation;
            // multiplying by Time.deltaTime makes it 50 units per second.
            gameObjectTransform.Translate(Time.deltaTime * 50, 0, 0);
        }
	}
}
