/*
 * Destroys its GameObject destroyDelay seconds (2.5 by default) after Start. The coroutine uses
 * WaitForSeconds, so scaled time applies.
 */
using UnityEngine;
using System.Collections;  
  
public class DelayedDestroyController : MonoBehaviour {  
    public float destroyDelay = 2.5f;  
    // Use this for initialization  
    void Start () {  
        StartCoroutine(DelayedDestroy());  
    }  
  
    protected IEnumerator DelayedDestroy()  
    {  
        yield return new WaitForSeconds(destroyDelay);  
        Destroy(gameObject);
    }  
}  
