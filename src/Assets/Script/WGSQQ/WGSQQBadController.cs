/*
 * Plays a colour-specific bad balloon animation picked by index 0 to 4 on the object's
 * tk2dSpriteAnimator, then destroys the object half a second later; any other index plays nothing
 * but still schedules the destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WGSQQBadController : MonoBehaviour {
    public void InitBadBalloon(int index)
    {
        tk2dSpriteAnimator SpriteAnimator = gameObject.GetComponent<tk2dSpriteAnimator>();
        switch (index)
        {
            case 0:
                SpriteAnimator.Play("badBlue");
                break;
            case 1:
                SpriteAnimator.Play("badRed");
                break;
            case 2:
                SpriteAnimator.Play("badPurple");
                break;
            case 3:
                SpriteAnimator.Play("badOrange");
                break;
            case 4:
                SpriteAnimator.Play("badGreen");
                break;
            default:
               break;
        }
        StartCoroutine(DestoryMySelf());
    }
	IEnumerator DestoryMySelf()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
