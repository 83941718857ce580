/*
 * Loads level data from JSON text assets under Resources/Levels and writes it back into the
 * project's Assets folder; the second gameplay mode uses a "$2" name suffix.
 */
using UnityEngine;
using LitJson;
using System.IO;

public class JsonLvl{
    public static LvlData ReadLevel(int lvl, bool gameplay2){
		TextAsset textAsset;
		if (!gameplay2){
			textAsset = Resources.Load<TextAsset>("Levels/"+lvl);
		} else {
			textAsset = Resources.Load<TextAsset>("Levels/"+lvl+"$2");
		}
        // A missing asset leaves textAsset null, so reading its text throws.
        LvlData data = JsonMapper.ToObject<LvlData>(textAsset.text);
        return data;
    }
        
	public static void WriteLevel (object data, int lvl, bool gameplay2) {
        JsonData jd = JsonMapper.ToJson(data);
        
        //path
		if (!gameplay2){
			System.IO.File.WriteAllText(Application.dataPath + "/Resources/Levels/"+lvl+".json", jd.ToString());
		} else {
			System.IO.File.WriteAllText(Application.dataPath + "/Resources/Levels/"+lvl+"$2.json", jd.ToString());
		}
    }
}
