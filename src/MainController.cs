/*
 * Holds global game state in a lazily created singleton that is not a scene component. On first
 * use it loads the 24-level XML from a writable location into the gamedata array, copying a
 * bundled default there if needed. Scenes read the current level's record and scene name from it.
 * SetCurrentScore, SetNextLevelUnlock and SetAssignLevelUnlock update both the array and the XML
 * node, then save the whole document back to the same file. Array indices are zero-based while XML
 * ids are one-based.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class MainController{
	
	public int currentGameLevel = 2;
	public GameData[] gamedata;
	public float currentScore;
	public bool isNewRecord;
	
	private static MainController instance;
	
	private XmlDocument xmlDoc;
	private string filepath;
	
	/// <summary>
	/// Parsing happens only here, once, so every caller after the first gets the already loaded
	/// data.
	/// </summary>
	public static MainController GetInstance(){
		if(instance == null){
			instance = new MainController();
			instance.getGameDataFromXML();
		}
		return instance;
	}
	
	public string GetSceneName(){
		return GetSceneName(currentGameLevel);
	}
	
	/// <summary>
	/// Level indices 0 to 23 map to scene names; any other value returns null.
	/// </summary>
	public string GetSceneName(int level){
		string sceneName = null;
		switch(level){
			case 0:
				sceneName = "01_qbdjhScene";
				break;
			case 1:
				sceneName = "02_ssmrzScene";
				break;
			case 2:
				sceneName = "03_bhxjjScene";
				break;
			case 3:
				sceneName = "04_xbchjScene";
				break;
			case 4:
				sceneName = "05_bkdymqScene";
				break;
			case 5:
				sceneName = "06_zdwycScene";
				break;
			case 6:
				sceneName = "07_wgsqqScene";
				break;
			case 7:
				sceneName = "08_bjysScene";
				break;
			case 8:
				sceneName = "09_wakyScene";
				break;
			case 9:
				sceneName = "10_ysddpScene";
				break;
            case 10:
                sceneName = "11_zhwzjmScene";
                break;
            case 11:
                sceneName = "12_hpbzwScene";
                break;
            case 12:
                sceneName = "13_swdzzScene";
                break;
            case 13:
                sceneName = "14_byjfzScene";
                break;
            case 14:
                sceneName = "15_fkjljScene";
                break;
            case 15:
                sceneName = "16_fkjnnScene";
                break;
            case 16:
                sceneName = "17_ektsScene";
                break;
            case 17:
                sceneName = "18_lsztwbpScene";
                break;
            case 18:
                sceneName = "19_bydrScene";
                break;
            case 19:
                sceneName = "20_byswScene";
                break;
            case 20:
                sceneName = "21_ccssScene";
                break;
            case 21:
                sceneName = "22_jjjsScene";
                break;
            case 22:
                sceneName = "23_yjskjdwScene";
                break;
            case 23:
                sceneName = "24_brtwScene";
                break;
		}
		return sceneName;
	}
	
	private void getGameDataFromXML(){
		Debug.Log("start parse XML");
		gamedata = new GameData[24];
		// Mobile builds use the writable persistent data folder; other platforms keep the file
		// under the project's StreamingAssets folder.
		if(Application.platform == RuntimePlatform.Android || 
			Application.platform == RuntimePlatform.IPhonePlayer){
			filepath = Application.persistentDataPath + "/gamedata.xml";
		}else{
			filepath = Application.dataPath + "/StreamingAssets/gamedata.xml";
		}
		
		xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		// On first run the bundled gamedata resource is written out, so later saves change that
		// copy and not the bundled text.
		if(!System.IO.File.Exists(filepath)){
			TextAsset textAsset = (TextAsset)Resources.Load("gamedata");
			xmlDoc.LoadXml(textAsset.text.Trim());
			
			xmlDoc.Save(filepath);
		}else{
			xmlDoc.Load(filepath);
		}
		
		XmlNodeList informationNodeList = xmlDoc.SelectSingleNode("information").ChildNodes;
		int count = 0;
		// Entries fill the array in document order, not by id, so the file must list levels in
		// order and hold at most 24 of them, or the array index overflows.
		foreach(XmlElement element in informationNodeList){
			GameData gameData = new GameData();
			gameData.gameLevel = int.Parse(element.GetAttribute("id"));
			foreach(XmlElement subElement in element.ChildNodes){
				if(subElement.Name == "firsttext"){
					gameData.firstText = subElement.InnerText;
				}else if(subElement.Name == "secondtext"){
					gameData.secondText = subElement.InnerText;
				}else if(subElement.Name == "thirdtext"){
					gameData.thirdText = subElement.InnerText;
				}else if(subElement.Name == "introduce"){
					gameData.introduce = subElement.InnerText;
				}else if(subElement.Name == "grade"){
					gameData.goal.sGoal = float.Parse(subElement.GetAttribute("s"));
					gameData.goal.aGoal = float.Parse(subElement.GetAttribute("a"));
					gameData.goal.bGoal = float.Parse(subElement.GetAttribute("b"));
					gameData.goal.cGoal = float.Parse(subElement.GetAttribute("c"));
					gameData.goal.dGoal = float.Parse(subElement.GetAttribute("d"));
					gameData.goal.eGoal = float.Parse(subElement.GetAttribute("e"));
				}else if(subElement.Name == "bestscore"){
					gameData.bestScore = float.Parse(subElement.InnerText);
				}else if(subElement.Name == "bestgrade"){
					gameData.bestGrade = subElement.InnerText;
				}else if(subElement.Name == "unit"){
					gameData.unit = subElement.InnerText;
				}else if(subElement.Name == "worldscore"){
					gameData.worldScore = float.Parse(subElement.InnerText);
				}else if(subElement.Name == "warning"){
					gameData.warnText = subElement.InnerText;
				}else if(subElement.Name == "unlock"){
					// bool.Parse accepts the "True"/"False" text that the unlock methods write
					// back.
					gameData.unlock = bool.Parse(subElement.InnerText);
				}
			}
			gamedata[count] = gameData;
			count++;
		}
	}
	
	public void SetCurrentScore(float score){
		currentScore = score;
		isNewRecord = false;
		string[] grades = {"s", "a", "b", "c", "d", "e"};
		
		GameData gameData = gamedata[currentGameLevel];
		float[] allgoals = {gameData.goal.sGoal, gameData.goal.aGoal, gameData.goal.bGoal, 
			gameData.goal.cGoal, gameData.goal.dGoal, gameData.goal.eGoal};
		// When sGoal is above eGoal, a higher score is better: a new score must beat bestScore,
		// and the first goal from s to e that it reaches sets the grade. With goals 100, 80, 60,
		// 40, 30, 20 and a best of 50, a score of 85 misses 100 but meets 80, so the grade becomes
		// "a" and is saved.
		if(gameData.goal.sGoal > gameData.goal.eGoal){
			if(currentScore > gameData.bestScore){
				for(int i=0;i<allgoals.Length;++i){
					float goalTemp = allgoals[i];
					if(currentScore >= goalTemp){
						gameData.bestScore = currentScore;
						gameData.bestGrade = grades[i];
						isNewRecord = true;
						// The XML id is the index plus one, so index 4 updates the element with id
						// 5.
						SetGradeAndScore(gameData.bestGrade, gameData.bestScore, currentGameLevel + 1);
						return;
					}
				}
				
				// A score that beats the best but misses even the e goal earns no grade. A level
				// still marked "n" is moved to "f" and saved with its old best score, and
				// isNewRecord stays false.
				if(gameData.bestGrade == "n"){
					gameData.bestGrade = "f";
					SetGradeAndScore(gameData.bestGrade, gameData.bestScore, currentGameLevel + 1);
					return;
				}
			}else{
				isNewRecord = false;
			}
		}else{
			// Otherwise lower is better: the score must be under bestScore, and the first goal it
			// is at or below sets the grade, so a score of 11 against goals of 10 and 12 gives
			// "a".
			if(currentScore < gameData.bestScore){
				for(int i=0;i<allgoals.Length;++i){
					float goalTemp = allgoals[i];
					if(currentScore <= goalTemp){
						gameData.bestScore = currentScore;
						gameData.bestGrade = grades[i];
						isNewRecord = true;
						SetGradeAndScore(gameData.bestGrade, gameData.bestScore, currentGameLevel + 1);
						return;
					}
				}
				if(gameData.bestGrade == "n"){
					gameData.bestGrade = "f";
					SetGradeAndScore(gameData.bestGrade, gameData.bestScore, currentGameLevel + 1);
					return;
				}
			}else{
				isNewRecord = false;
			}
		}
	}
	
	private void SetGradeAndScore(string grade, float score, int gameLevel){
		XmlNodeList informationNodeList = xmlDoc.SelectSingleNode("information").ChildNodes;
		foreach(XmlElement element in informationNodeList){
			if(element.GetAttribute("id") == gameLevel.ToString()){
				foreach(XmlElement subElement in element.ChildNodes){
					if(subElement.Name == "bestgrade"){
						subElement.InnerText = grade;
					}else if(subElement.Name == "bestscore"){
						subElement.InnerText = score.ToString();
					}
				}
				break;
			}
		}
		// The document is saved even when no element had a matching id.
		xmlDoc.Save(filepath);
	}
	
	public void SetNextLevelUnlock(){
		// Index 23 is the last level, so there is nothing further to unlock.
		if(currentGameLevel == 23){
			return;
		}
		int nextLevel = currentGameLevel + 1;
		// Only a change is written; an already unlocked level leaves the file untouched.
		if(!(gamedata[nextLevel].unlock)){
			gamedata[nextLevel].unlock = true;
			XmlNodeList informationNodeList = xmlDoc.SelectSingleNode("information").ChildNodes;
			foreach(XmlElement element in informationNodeList){
				if(element.GetAttribute("id") == (nextLevel + 1).ToString()){
					foreach(XmlElement subElement in element.ChildNodes){
						if(subElement.Name == "unlock"){
							subElement.InnerText = gamedata[nextLevel].unlock.ToString();
						}
					}
					break;
				}
			}
			xmlDoc.Save(filepath);
		}
	}
	
	public void SetAssignLevelUnlock(int temp_gamelevel){
		// No range check is made here, so an index outside 0 to 23 throws.
		if(!(gamedata[temp_gamelevel].unlock)){
			gamedata[temp_gamelevel].unlock = true;
			XmlNodeList informationNodeList = xmlDoc.SelectSingleNode("information").ChildNodes;
			foreach(XmlElement element in informationNodeList){
				if(element.GetAttribute("id") == (temp_gamelevel + 1).ToString()){
					foreach(XmlElement subElement in element.ChildNodes){
						if(subElement.Name == "unlock"){
							subElement.InnerText = gamedata[temp_gamelevel].unlock.ToString();
						}
					}
					break;
				}
			}
			xmlDoc.Save(filepath);
		}
	}
}
