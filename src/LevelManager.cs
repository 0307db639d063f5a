/*
 * Runs the puzzle levels: Start restores the saved level from PlayerPrefs, spawns its prefab, and
 * starts a 60 s timer whose expiry reports failure, while Update shows the countdown. NextLevel
 * saves progress, grants a coin and reports success, or reports success without saving once every
 * level is cleared; RecordPlayTimes counts completions for ad display.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour 
{
	private int curLevel = 1;
	public Text textLevel;
	public Text textTime;
	public GameObject[] prefLevels;

	private GameObject objLevel;
	private float curTime;
	private int curPlayTimes = 0;

	void Start () 
	{
		// On first run, level 1 is stored; otherwise the saved level is used.
		if(!PlayerPrefs.HasKey("huarongdaoLevel"))
		{
			PlayerPrefs.SetInt("huarongdaoLevel",1);
		}
		else
		{
			curLevel=PlayerPrefs.GetInt("huarongdaoLevel");
		}
		textLevel.text="当前难度:"+curLevel;
		// curLevel is 1-based, so level 1 uses prefLevels[0].
		objLevel=Instantiate(prefLevels[curLevel-1]);
		objLevel.GetComponent<Canvas>().worldCamera=Camera.main;

		curTime = 60;
		Singleton<CountTimer>.Instance.AddTimer("总时间",60,TimeOut);

		if(!PlayerPrefs.HasKey("playHuarongdaoTimes"))
		{
			PlayerPrefs.SetInt("playHuarongdaoTimes",0);
			curPlayTimes=0;
		}
		else 
		{
			curPlayTimes=PlayerPrefs.GetInt("playHuarongdaoTimes");
		}
		Debug.Log("华容道游玩次数为"+curPlayTimes);

		Singleton<AudioManager>.Instance.PlayBGM("小游戏BGM");
		Singleton<SceneLoader> .Instance.ShowScene ();
	}
	
	void Update () 
	{
		curTime -= Time.deltaTime;
		if(curTime <= 0) 
		{
			curTime = 0;
		}
		// The cast binds before the division, so whole seconds are split into digits: 75.4 s gives
		// m 1 and s 15, then digits 0,1 and 1,5, shown as 01:15.
		int m = (int)curTime / 60;							/*倒计分钟*/
		int m_shi = m / 10;									/*取倒计分钟十位数*/
		int s = (int)curTime - m * 60; 						/*倒计秒钟*/
		int s_shi = s / 10; 								/*取倒计秒钟十位数*/
		m = m - m_shi * 10;									/*取倒计分钟个位数*/
		s = s - s_shi * 10;									/*取倒计秒钟个位数*/
		textTime.text = m_shi + "" + m + ":" + s_shi + "" + s;
	}

	public void TimeOut()
	{
		if(Singleton<HuarongdaoTips>.Instance!=null && Singleton<HuarongdaoTips>.Instance.firstRun)
		{
			Debug.Log("需要注意移开所有的障碍物哦");
			Singleton<HuarongdaoTips>.Instance.CloseTips();
		}

		Singleton<SmallGameUI> .Instance.Fail ();
	}

	public void NextLevel()
	{
		curLevel++;
		// Past the last level, success is shown without saving, paying gold or counting a play.
		if(curLevel>prefLevels.Length)
		{
			Debug.Log("关卡已经全部通关");
			Singleton<SmallGameUI> .Instance.Success ();
			return;
		}

		PlayerPrefs.SetInt ("huarongdaoLevel", curLevel);

		Singleton<GoldManager> .Instance.AddGold (1);
		Singleton<SmallGameUI> .Instance.Success ();

		RecordPlayTimes();
	}

	public void RecordPlayTimes()
	{
		curPlayTimes++;

		PlayerPrefs.SetInt("playHuarongdaoTimes",curPlayTimes);
		// No ad call for the first completion; after that, even counts pass false and odd counts
		// pass true.
		if(curPlayTimes>1)
		{
			if(curPlayTimes%2==0)
			{
				Singleton<UI_ShowAd>.Instance.Show(false);
			}
			else
			{
				Singleton<UI_ShowAd>.Instance.Show(true);
			}
		}
	}
}
