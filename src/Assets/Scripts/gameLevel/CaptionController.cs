/*
 * Spawns the ready-go, grade and warning prefabs at their stored prefab positions. For the grade
 * prefab, it passes the grade and the fast flag on to the new LevelController.
 */
using UnityEngine;

public class CaptionController : MonoBehaviour
{
	public GameObject readyGoPrefab;
	public GameObject levelPrefab;
	public GameObject warnPrefab;
	
	public void startReadyGo()
	{
		Instantiate(readyGoPrefab, readyGoPrefab.transform.position, Quaternion.identity);
	}
	
	public void startLevel(GameLevel gameLevel, bool isFast)
	{
		GameObject levelObject = Instantiate(levelPrefab, levelPrefab.transform.position, Quaternion.identity) as GameObject;
		LevelController levelController = levelObject.GetComponent<LevelController>();
		levelController.InitLevelSprite(gameLevel, isFast);
	}
	
	public void startWarn()
	{
		Instantiate(warnPrefab, warnPrefab.transform.position, Quaternion.identity);
	}
}
