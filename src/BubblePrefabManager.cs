/*
 * Maps the numeric bubble IDs used by levels to prefab GameObjects assigned in the inspector, and
 * serves tutorial text looked up by field name. Static methods forward to the live instance held
 * in _instance and return null or -1 when there is none. GetBubbleWithID is the core: a switch
 * picks a prefab per ID, sets a z rotation of 0, -60 or 60 degrees on orientable pieces, and
 * chooses a random normal color for some IDs. GetTutorialDesc reads one of the public string
 * fields by reflection, taking its _cn twin when the locale region is CN, while TutorialList gives
 * each tutorial key a position.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BubblePrefabManager : MonoBehaviour {

	public GameObject ComboPrefab;

	/// <summary>
	/// Indexed by color: IDs 0 to 4 use slots 0 to 4, IDs 69 and 70 use slots 4 and 5, and random
	/// picks reach slot 5 from level 211 on, so the array needs six entries.
	/// </summary>
	public GameObject[] NormalBubblePrefabs;
	public GameObject KidPrefab;
	public GameObject DogPrefab;
	public GameObject PlusPrefab;
	public GameObject CoinPrefab;
	public GameObject Question;
	public GameObject LanternFill;
	public GameObject LanternDrain;
	public GameObject CloudExplosion;
	public GameObject LanternDrainExplosion;
	/// <summary>
	/// Only slots 2 and 3 are read here, by IDs 13 and 63.
	/// </summary>
	public GameObject[] SpecialPrefabs;
	/// <summary>
	/// Three bumper shapes, each reused at three rotations by GetBubbleWithID.
	/// </summary>
	public GameObject[] BumperPrefabs;

	public GameObject BombPrefab;
	public GameObject rainbowPrefab;
	public GameObject lock19Prefab;
	public GameObject lock44Prefab;
	public GameObject lock47Prefab;
	public GameObject chain16Prefab;
	public GameObject chain35Prefab;
	public GameObject chain38Prefab;
	public GameObject metalPrefab;
	public GameObject spikePrefab;
	public GameObject icePrefab;
	public GameObject firePrefab;
	public GameObject waterPrefab;
	public GameObject leafPrefab;
	public GameObject sunPrefab;

	public GameObject giftPrefab;
	public GameObject giftExplosion;
	public GameObject smokePrefab;
	public GameObject cannonPrefab;

	public GameObject dragonEffect;
	public GameObject dragonEgg;
	public GameObject scoredTextPrefab;

	/// <summary>
	/// Picked once per Awake from 0 to 9, because the integer Random.Range excludes its upper
	/// bound.
	/// </summary>
	public int colorWarp = 0 ;

	public GameObject RedParticle;
	public GameObject BlueParticle;
	public GameObject GreenParticle;
	public GameObject YellowParticle;

	public GameObject face;
	public GameObject Particle;

	/// <summary>
	/// Points at the most recently woken instance and is cleared by OnDestroy; every static
	/// accessor checks it for null before use.
	/// </summary>
	public static BubblePrefabManager _instance ;

	// -------- TUTORIAL LIST -------- //
	public List<string> TutorialList;

	/// <summary>
	/// Field names double as tutorial keys: GetTutorialDesc finds them by name at runtime, so
	/// renaming a field breaks the lookup for that key, and each English field needs a twin with
	/// the same name plus _cn.
	/// </summary>
	public string tutorial_1_1_1 = "Tab where you want to throw!";
	public string tutorial_1_1_2 = "Match 3 Bubbles of the same color to pop!";
	public string tutorial_1_1_3 = "";

	public string tutorial_1_2_1 = "Tab Play to start a level";
	public string tutorial_1_2_2 = "Rescue all the kits to win";
	public string tutorial_1_2_3 = "Complete the level before you run out of bubbles";

	public string tutorial_1_3_1 = "Tab here to switch bubbles!";

	public string tutorial_1_4_1 = "Bounce off walls to make skill shots!";

	public string tutorial_1_5_1 = "Fill landterns by popping or dropping bubbles of that color!";
	public string tutorial_1_5_2 = "Tab the landtern to active Fire!";
	public string tutorial_1_5_3 = "Fire explodes when it lands!";

	public string tutorial_1_6_1 = "Fire explode when popped!";

	public string tutorial_1_7_1 = "Tab an empty landtern to fill it instantly!";
	public string tutorial_1_7_2 = "You can refill landtern with coins.";

	public string tutorial_1_8_1 = "The Vine grow up when you throw it!";
	public string tutorial_1_8_2 = "Tab the landtern to active Vine!";

	public string tutorial_1_9_1 = "The Vine clears bubbles when popped!";

	public string tutorial_1_10_1 = "Combine landterns to create a Combo Blast!";
	public string tutorial_1_10_2 = "Combo Blast pop more bubbles!";

	public string tutorial_2_1_1 = "Metal Bubbles cannot be matched. Drop them by popping bubbles around them!";
	public string tutorial_2_2_1 = "Rainbow Bubble can be matched with any color!";
	public string tutorial_2_3_1 = "The Super Aim gives you more precise aiming, even off wall bounces!";

	public string tutorial_2_3_2 = "The Super Aim gives you more precise aiming, even off wall bounces!";
	public string tutorial_2_4_1 = "";
	public string tutorial_2_4_2 = "The Super Swap lets you see the next 3 bubbles and swap between them!";

	public string tutorial_2_5_1 = "Water washes away an entire row of bubbles!";
	public string tutorial_2_5_2 = "Tab the landtern to active Water!";

	public string tutorial_2_6_1= "Water washes away an entire row of bubbles when popped!";

	public string tutorial_2_7_1 = "The more landterns you combine, the bigger the blast!";
	public string tutorial_2_7_2 = "Combine landterns to create a Super Combo Blast!";

	public string tutorial_2_7_3 = "The more landterns you combine, the bigger the blast!";
	public string tutorial_2_8_1 = "Sun shoots rays in 3 directions!";
	public string tutorial_2_8_2 = "Tab the lantern to active Sun!";

	public string tutorial_2_10_1 = "Combine all landterns to create an Ultra Combo Blast!";

	public string tutorial_3_1_1 = "Pop bubbles next to a Frozen Bubble to thaw its ice layer!";

	public string tutorial_3_2_1 = "Unleash the Eagle Bubbles to destroy 9 bubble rows!";

	public string tutorial_4_1_1 = "Avoid Spike Bubbles - They will pop any unmatched bubbles that touch them!";

	public string tutorial_5_1_1 = "Bumper bubbles bounce away bubbles that come their way";

	public string tutorial_6_1_1 = "The Morph Bubbles change color every move!";

	public string tutorial_7_1_1 = "Pop the bubble with the lock on it to break the chain!";
	public string tutorial_7_1_2 = "Remember to use landterns! They can help you break locks!";

	public string tutorial_8_1_1 = "Don't pop the Badboon bubble or he will steal 2 of your supply bubbles!";

	public string tutorial_9_1_1 = "Pop the + Bubble to get 2 more supply bubbles!";

	public string tutorial_10_1_1 = "Don't pop the Death Bubbles or it's round over!";
	public string tutorial_10_2_1 = "";

	public string tutorial_13_1_1 = "";

	public string tutorial_15_1_1 = "";

	public string tutorial_17_1_1 = "";
	public string tutorial_17_2_1 = "";

	public string tutorial_18_10_1="";

	public string tutorial_22_1_1 = "Woah, look! New Bubble colors , Pop them!";

	public string tutorial_24_1_1 = "";

	public string tutorial_27_1_1 = "";

	public string tutorial_37_1_1 = "";

	public string tutorial_43_1_1 = "";

	public string tutorial_47_1_1 = "";

	// -------- TUT CN --------- //
  	public string tutorial_1_1_1_cn = "标签您想要投掷的位置!";
	/// <summary>
	/// These Chinese texts are returned instead of the English ones when PreciseLocale reports
	/// region CN; a blank entry yields an empty string and does not fall back to English.
	/// </summary>
	public string tutorial_1_1_2_cn = "弹出相同颜色的3个气泡！";
	public string tutorial_1_1_3_cn = "";

	public string tutorial_1_2_1_cn = "标签播放以开始关卡";
	public string tutorial_1_2_2_cn = "拯救所有的工具包赢得胜利";
	public string tutorial_1_2_3_cn = "在气泡耗尽之前完成关卡";

	public string tutorial_1_3_1_cn = "选中此处切换气泡！";

	public string tutorial_1_4_1_cn = "从墙上弹起来拍摄技能！";

	public string tutorial_1_5_1_cn = "通过弹出或掉落那种颜色的气泡来填充灯笼！";
	public string tutorial_1_5_2_cn = "将陆地标记为活动火！";
	public string tutorial_1_5_3_cn = "落地时火灾会爆炸！";

	public string tutorial_1_6_1_cn = "弹出时会发生火灾！";

	public string tutorial_1_7_1_cn = "选中一个空灯笼即可立即填充！";
	public string tutorial_1_7_2_cn = "你可以用硬币补充灯笼。";

	public string tutorial_1_8_1_cn = "当你扔它时，藤长大了！";
	public string tutorial_1_8_2_cn = "将陆地标记为活跃的藤蔓！";

	public string tutorial_1_9_1_cn = "当爆发时，藤蔓清除气泡！";

	public string tutorial_1_10_1_cn = "结合灯笼创造一个组合冲击！";
	public string tutorial_1_10_2_cn = "组合冲击流行更多气泡";

	public string tutorial_2_1_1_cn = "金属气泡无法匹配。 通过在他们周围弹出气泡来放下它们！";

	public string tutorial_2_2_1_cn = "彩虹泡泡可搭配任何颜色！";

	public string tutorial_2_3_1_cn = "超级目标为您提供更精确的瞄准，即使是墙外反弹！";

	public string tutorial_2_3_2_cn = "超级目标为您提供更精确的瞄准，即使是墙外反弹！";
	public string tutorial_2_4_1_cn = "";
	public string tutorial_2_4_2_cn = "超级交换让你看到接下来的3个气泡并在它们之间交换！";

	public string tutorial_2_5_1_cn = "水冲走了整排气泡！";
	public string tutorial_2_5_2_cn = "将灯笼贴上活跃的水！";

	public string tutorial_2_6_1_cn= "弹出时，水冲走了整排气泡！";

	public string tutorial_2_7_1_cn = "你组合的灯笼越多，爆炸就越大！";
	public string tutorial_2_7_2_cn = "结合灯笼创造超级组合爆炸！";

	public string tutorial_2_7_3_cn = "你组合的灯笼越多，爆炸就越大！";
	public string tutorial_2_8_1_cn = "太阳射击3个方向！";
	public string tutorial_2_8_2_cn = "将灯笼贴在活跃的太阳上！";

	public string tutorial_2_10_1_cn = "结合所有灯笼创造一个 超 二合一 爆破！";

	public string tutorial_3_1_1_cn = "在一个冰冻的泡泡旁边弹出气泡来解冻它的冰层！";

	public string tutorial_3_2_1_cn = "释放鹰泡以消灭9个泡泡排！";

	public string tutorial_4_1_1_cn = "避免尖刺气泡 - 它们会弹出任何触碰它们的无与伦比的气泡！";

	public string tutorial_5_1_1_cn = "保险杠泡沫反弹出来的气泡";

	public string tutorial_6_1_1_cn = "变形泡泡每一步都会改变颜色！";

	public string tutorial_7_1_1_cn = "弹出带锁的气泡打破链条！";
	public string tutorial_7_1_2_cn = "记得用灯笼！ 他们可以帮你打破锁！";

	public string tutorial_8_1_1_cn = "不要弹出坏泡沫，否则他会偷走2个供应泡泡！";

	public string tutorial_9_1_1_cn = "弹出+泡泡来获得2个供应泡泡！";

	public string tutorial_10_1_1_cn = "不要弹出死亡气泡或它是圆形的！";
	public string tutorial_10_2_1_cn = "";

	public string tutorial_13_1_1_cn = "";

	public string tutorial_15_1_1_cn = "";

	public string tutorial_17_1_1_cn = "";
	public string tutorial_17_2_1_cn = "";

	public string tutorial_18_10_1_cn="";

	public string tutorial_22_1_1_cn = "哇，看！ 新的泡泡颜色，流行它们！";

	public string tutorial_24_1_1_cn = "";

	public string tutorial_27_1_1_cn = "";

	public string tutorial_37_1_1_cn = "";

	public string tutorial_43_1_1_cn = "";

	public string tutorial_47_1_1_cn = "";

	void Awake(){
		// The last instance to wake replaces any earlier one. Unlike AudioClipManager, this one is
		// cleared when the current instance is destroyed.
		_instance = this;
		colorWarp = Random.Range(0, 10);
	}

	void OnDestroy(){
		// Clears the static reference only if it still points here, so destroying an older
		// instance that was already replaced does not wipe out the newer one.
		if(_instance == this)
			_instance = null;
	}

	/// <summary>
	/// Returns the prefab for a bubble ID, or null when the matching inspector slot is empty. arg
	/// is written only in the default branch, where it receives the random color index chosen for
	/// an unknown ID; every other branch leaves the caller's value as it was.
	/// </summary>
	GameObject GetBubbleWithID(int id, ref int arg){
		GameObject prefab = null;

		switch(id){

			case 0:case 1:case 2:case 3:case 4:
			{
				// For IDs 0 to 4 the modulo leaves the ID unchanged, e.g. id 3 gives slot 3; an
				// empty slot falls back to slot 0.
				int n = id % 5;
				prefab = NormalBubblePrefabs[n];
				if(prefab == null)
					prefab = NormalBubblePrefabs[0];
			}
				break;

			case 5:
				prefab = firePrefab;
				break;

			case 6:
				prefab = waterPrefab;
				break;

			case 7:
				prefab = leafPrefab;
				break;

			case 8:
				prefab = sunPrefab;
				break;

			case 9:
				prefab = rainbowPrefab;
				break;

			case 10:
				prefab = metalPrefab;
				break;

			case 11:
				prefab = spikePrefab;
				break;

			case 12:
				prefab = icePrefab;
				break;

			case 13:
				prefab = SpecialPrefabs[2];
				break;

			case 15:
				prefab = dragonEgg;
				break;

			// --------- CHAIN -------- //
			case 16:
				prefab = chain16Prefab;
				// The rotation is written onto the prefab object itself and stays there until
				// another ID using the same prefab overwrites it, which is why each case sets its
				// angle, even 0, instead of relying on what an earlier call left.
				prefab.transform.eulerAngles = new Vector3(0,0,0);
				break;
			// Chain and lock IDs come in triples that share one prefab, angled 0, -60 and +60:
			// chains 16/17/18, 35/36/37 and 38/39/40, locks 19/20/21, 44/45/46 and 47/48/49.
			case 17:
				prefab = chain16Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,-60);
				break;
			case 18:
				prefab = chain16Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,60);
				break;

			case 35:
				prefab = chain35Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,0);
				break;

			case 38:
				prefab = chain38Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,0);
				break;

			// ----- Lock -------- //
			case 19:
				prefab = lock19Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,0);
				break;
			case 44:
				prefab = lock44Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,0);
				break;
			case 47:
				prefab = lock47Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,0);
				break;


			// --------(cont) CHAIN -------- //
			case 40:
				prefab = chain38Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,60);
				break;
			case 36:
				prefab = chain35Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,-60);
				break;

			// -------- (cont) LOCK -------- //
			case 21:
				prefab = lock19Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,60);
				break;
			case 46:
				prefab = lock44Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,60);
				break;
			case 49:
				prefab = lock47Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,60);
				break;


			// --------(cont) LOCK -------- //
			case 20:
				prefab = lock19Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,-60);
				break;
			case 48:
				prefab = lock47Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,-60);
				break;
			case 45:
				prefab = lock44Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,-60);
				break;

			// --------(cont) CHAIN -------- //
			case 37:
				prefab = chain35Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,60);
				break;
			case 39:
				prefab = chain38Prefab;
				prefab.transform.eulerAngles = new Vector3(0,0,-60);
				break;

			// --------- BUMPER --------- //
			case 22:
				prefab = BumperPrefabs[0];
				prefab.transform.eulerAngles = new Vector3(0,0,0);
				break;

			case 23:
				prefab = BumperPrefabs[1];
				prefab.transform.eulerAngles = new Vector3(0,0,0);
				break;

			// -------- (cont) BUMPER -------- //
			case 29:
				prefab = BumperPrefabs[0];
				prefab.transform.eulerAngles = new Vector3(0,0,-60);
				break;
			case 30:
				prefab = BumperPrefabs[0];
				prefab.transform.eulerAngles = new Vector3(0,0,60);
				break;

			// -------- (cont) BUMPER -------- //
			case 33:
				prefab = BumperPrefabs[1];
				prefab.transform.eulerAngles = new Vector3(0,0,-60);
				break;
			case 34:
				prefab = BumperPrefabs[1];
				prefab.transform.eulerAngles = new Vector3(0,0,60);
				break;

			// ------ (cont) BUMPER -------- //
			case 41:
				prefab = BumperPrefabs[2];
				prefab.transform.eulerAngles = new Vector3(0,0,0);
				break;
			case 42:
				prefab = BumperPrefabs[2];
				prefab.transform.eulerAngles = new Vector3(0,0,-60);
				break;
			case 43:
				prefab = BumperPrefabs[2];
				prefab.transform.eulerAngles = new Vector3(0,0,60);
				break;

			case 26:
				prefab = Question;
				break;

			// These IDs get a fresh random normal color on each call via GetRandomNormalBubble,
			// and the chosen index is not reported through arg.
			case 27:case 28:case 50:case 51:case 52:case 53:case 54:
				prefab = NormalBubblePrefabs[GetRandomNormalBubble()];
				break;

			case 63:
				prefab = SpecialPrefabs[3];
				break;

			case 64:
				prefab = LanternDrain;
				break;

			case 65: case 66: case 67: case 68:
				prefab = giftPrefab;
				break;

			case 69:
				prefab = NormalBubblePrefabs[4];
				break;

			case 70:
				prefab = NormalBubblePrefabs[5];
				break;

			case 72:case 73:
				prefab = smokePrefab;
				break;

			case 76:case 77:
				prefab = smokePrefab;
				break;

			case 78:case 79:case 80:
			case 81:case 82:case 83:
				prefab = cannonPrefab;
				break;

			case 100:
				prefab = KidPrefab;
				break;

			case 156:
				prefab = dragonEffect;
				break;

			case 157:
				prefab = scoredTextPrefab;
				break;

			case 200:
				prefab = DogPrefab;
				break;

			case 300:
				prefab = PlusPrefab;
				break;

			default:
			{
				// Any ID without a case, such as 14, lands here: a warning is logged and a random
				// color from slots 0 to 3 is used, with its index passed back through arg.
				Debug.Log("WARNING !!!!!!!!!!!!!!!!!!! ID NOT EXIST  -> "+id.ToString());
				int n = Random.Range(0,4);
				prefab = NormalBubblePrefabs[n];
				arg = n;
			}
				break;
		}

		return prefab;
	}

	string GetBubbleNameWithID(int id, int arg){
		// arg is passed by value, so the index written by the default branch never reaches the
		// caller; for random-color IDs the name comes from a new pick and need not match an
		// earlier GetPrefab result for the same ID.
		return GetBubbleWithID(id, ref arg).name;
	}

	int GetRandomNormalBubble(){
		int r = -1;
		// Levels 211 and above draw from six colors, 0 to 5, and earlier levels from four, 0 to 3,
		// since the integer Random.Range excludes its upper bound; e.g. level 211 can return 5,
		// while level 210 returns at most 3.
		if (GlobalData.GetCurrentLevel() >= 211) {
			r = Random.Range (0, 6);
		} else {
			r = Random.Range (0, 4);
		}

		return r;
	}

	/// <summary>
	/// arg1 follows the rule of GetBubbleWithID and is changed only for IDs without a case.
	/// </summary>
	public static GameObject GetPrefab(int id, ref int arg1){
		if(_instance != null)
			return _instance.GetBubbleWithID(id, ref arg1);
		return null;
	}

	public static string GetPrefabName(int id, int arg1){
		if(_instance != null)
			return _instance.GetBubbleNameWithID(id, arg1);
		return null;
	}

	public static string GetTutorialText(string var){
		if(_instance != null)
			return _instance.GetTutorialDesc(var);
		return null;
	}

	string GetTutorialDesc(string var){

		// var must name one of the public string fields above; in region CN only the field named
		// var plus _cn is read, so both must exist, and an empty Chinese text is returned as is
		// without falling back to English.
		if(PreciseLocale.GetRegion().Equals("CN")){
			return GetType().GetField(var+"_cn").GetValue(this) as string;
		}

		return GetType().GetField(var).GetValue(this) as string;
	}

	/// <summary>
	/// Returns the position of str in TutorialList, or -1 when absent; a duplicate key resolves to
	/// its first occurrence.
	/// </summary>
	public int IndexOf(string str){
		if(TutorialList.Contains(str))
			return TutorialList.IndexOf(str);
		return -1;
	}

	/// <summary>
	/// Returns -1 both when the key is absent and when no instance is alive, so callers cannot tell
	/// the two cases apart.
	/// </summary>
	public static int GetIndexOf(string var){
		if(_instance != null)
			return _instance.IndexOf(var);
		return -1;
	}
}
