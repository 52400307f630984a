/*
 * Each time it is enabled, places a pooled "SimplePelican" at this spawner's position and
 * rotation. Awake finds the pool on the object tagged "10" once, and OnEnable spawns only after
 * that lookup and while the parent's own active flag is set.
 */
using UnityEngine;


public class PelicanSpawner : MonoBehaviour {

    PoolingSystem pelicanPool;
    GameObject poolObj;
    Transform spawnerTransform;
    Transform spawnedTransform;
    GameObject pelican;
    bool init;


    void Awake()
    {
        if(!init)
        {
            poolObj = GameObject.FindWithTag("10");
            pelicanPool = poolObj.GetComponent<PoolingSystem>();
            init = true;
        }       
    }


    void OnEnable()
    {
       // activeSelf reads only the parent's own flag, not whether the parent's ancestors are
       // active.
       if(init && gameObject.transform.parent.gameObject.activeSelf)
       {
            spawnerTransform = this.transform;
            spawnerTransform = gameObject.transform;
            pelican = pelicanPool.InstantiateAPS("SimplePelican", new Vector3(spawnerTransform.transform.position.x, spawnerTransform.transform.position.y, spawnerTransform.transform.position.z), spawnerTransform.transform.rotation);
        } 
    }
}
