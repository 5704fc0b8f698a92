/*
 * Mirrors the bird horizontally each call by negating its local x scale, so two calls restore it.
 */
using UnityEngine;

public class BirdController : MonoBehaviour {
    public void ChangeBirdDir()	//更改小鸟朝向，水平翻转
    {
        Debug.Log("change bird dir");
        gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
    }
}
