using System;
using System.Collections.Generic;
using UnityEngine;

public class GameDataManager : MonoSingleton<GameDataManager>
{
    /// <summary>
    /// Unlike the static fields below, these two flags belong to the singleton instance and return
    /// to true whenever a new instance is created.
    /// </summary>
    public bool IsFirstAppInstall = true;
    public bool IsFirstSession = true;

    /*********************************
     * 출력되지 않는 데이터
     * 게임 게임 로직에 이용하기 위해
     * PlayerPrefs에 저장하는 데이터
     *********************************/
    public static float    highDistance;    // 최고 이동거리 (상시 갱신)
    public static long     coin;            // 보유 코인 량 (일시불 및 상시 갱신)
    public static int      ticket;          // 보유 강화 양 (일시불 및 상시 갱신)
    public static int      gumEquipIndex;   // 착용 씹던 껌 인덱스 (상시 갱신)
    public static int      birdCountForBoost; // 부스터 사용까지의 남은 잡은 새 수 (해당 활동 동안 그리고 자동 초기화 되지 않음)
    /// <summary>
    /// These ratios are compile-time constants, so they are neither saved nor changeable at
    /// runtime.
    /// </summary>
    public const float     boostRatioStep1 = 0.2f; // 부스터 수당 1단계 비율 (상시 갱신)
    public const float     boostRatioStep2 = 0.45f; // 부스터 수당 2단계 비율 (상시 갱신)
    public const float     boostRatioStep3 = 1.00f; // 부스터 수당 3단계 비율 (상시 갱신)





    /*********************************
     * 출력되는 데이터
     * 일반적인 게임 로직에서 사용되지 않음
     * PlayerPrefs에 저장되지 않고 
     * 다른 데이터로 부터 계산해서 도출
     *********************************/
    public static int      batteryCount = 0;                // 새총에서 나와있는 방해물(돌+과녁)의 수
    public static int      ejectionUsedCount = 0; 	        // 이번 게임에서 사용한 발사 횟수 (다음 게임으로 넘어가면 초기화)
    public static float    destroyForce = 0f;               // 새를 잡았을때 느낀 힘
    public static int      debugCatchedBirdCount = 0;       // 디버그용 임시
    public static int      detachBonusCoin = -1;
    public static int      inCoin = -1;
    /// <summary>
    /// These array sizes are fixed. An index past the last slot throws, so adding birds, upgrades
    /// or gums means resizing these arrays too.
    /// </summary>
    public static int[]    checkBirdNoticed = new int[26];  // 처음 실행했을때 새 사진 사용 가능에서 확인시 true로
    public static int[]    upgradeLevels = new int[3];
    public static int[]    gumPossessArr = new int[18];     // 보유 한 껌 목록
    public static int[]    gumAdRemainCountArr = new int[18];
    public static bool     isSoundOn = false;               // 소리 재생 유무
    public static bool     isShopOpened = false;            // 강화창 열림 유무
    public static bool	   isTicketPurchased = false;       // 이번 게임에서 강화권을 구매했는가
    public static int      machineTotalUseCount = 0; 	    // 기계 전체 사용한 횟수 ( 저장 X )
    /// <summary>
    /// Float fields here start at -1, and some int fields also start at -1, so "not yet set" stays
    /// distinct from a real zero.
    /// </summary>
    public static float    totalBirdCount = -1f;            // 이번 게임으로 잡은 새 수 (다음 게임으로 넘어가면 초기화)
    public static bool     isTicketPopupOpenedThisTime = false;
    public static float    totalWeight = -1f;               // 합산된 새들의 무게
    public static float    distance = -1f; 	                   // 이동거리 (입력과 동시에)
    public static int      earnedCoin = -1;                 // 잡은 새들로부터 얻은 코인
    public static int      purchasedCoin = -1;
    public static int      tempEarnedCoin = -1;
    public static int[]    gumActiveArr = new int[18];      // 실제로 사용하는 껌들
    public static int      upgradeAdIndex = -1;             // 강화시 보상 받고 사용한 강화 레벨
	public static int      playCountAfterAd = 0;			// 광고후 누적 횟수 (일시불 구매시 초기화)
	public static int      playCountAfterInterstitialAd = 0;// 전면광고 이후 누적 횟수 (일시불, 패키지, 구독 하면 초기화)
    public static bool     isAfterGameReward = false;       // 광고 보고 문 형체 의자 밟았는지
	public static int      startBoostStep = 0;              // 방향 전환했을 때 백그라운드로 전환했을 경우 대비, 이번 (step)게임 시작 보너스 단계
	public static int      beforeBoostStep = 0; 	        // 방향 전환했을 때 백그라운드로 전환했을 경우 대비, 이전 (step)게임 시작 보너스 단계
    public static bool     isAutoAiming = false;            // 자동 조준 사용 여부
    public static int      totalPlayCount = 0;
    public static int playCountForPackagePopup = 0;
    public static int boostTutorialShown = 0;


    /// <summary>
    /// Each entry is a template index, used twice in a row, so templates 1 to 5 each last two
    /// rounds. Template 0 is reached only through the fallbacks in GetBirdTemplateData. The list
    /// length sets the cycle length.
    /// </summary>
    private List<int> mapBirdSequenceData = new List<int>
    {
         1,1
        ,2,2
        ,3,3
        ,4,4
        ,5,5
    };





    /// <summary>
    /// The outer index is the template number named in the sequence above. Every template holds
    /// five birds.
    /// </summary>
    private List<List<MapBirdData>> mapBirdTemplateData = new List<List<MapBirdData>>
    {
        // 템플릿 0
        new List<MapBirdData>
        {
             new MapBirdData(){x=1,y=13,type=2               ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=1,y=13,type=2               ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=1,y=13,type=2               ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=1,y=13,type=2               ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=1,y=13,type=2               ,gap=2.0f ,weight=0,booster=false}
        }

        // 템플릿 1
        ,new List<MapBirdData>
        {
             new MapBirdData(){x=1,y=02,type=2               ,gap=4.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=2,y=03,type=1             ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=2,y=04,type=1             ,gap=1.5f ,weight=0,booster=false}
            ,new MapBirdData(){x=2,y=04,type=1             ,gap=3.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=4,y=04,type=1             ,gap=2.0f ,weight=0,booster=false}
        }

        ,new List<MapBirdData> // 템플릿 2
        {
             new MapBirdData(){x=2,y=3,type=2             ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=3,y=3,type=2             ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=2,y=5,type=2             ,gap=2.0f ,weight=0,booster=true }
            ,new MapBirdData(){x=3,y=2,type=2             ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=2,y=2,type=2             ,gap=2.0f ,weight=0,booster=false}
        }

        ,new List<MapBirdData> // 템플릿 3
        {
             new MapBirdData(){x=2,y=3,type=3             ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=2,y=2,type=3             ,gap=2.0f ,weight=1,booster=false}
            ,new MapBirdData(){x=2,y=2,type=3             ,gap=2.0f ,weight=0,booster=true}
            ,new MapBirdData(){x=3,y=3,type=3             ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=3,y=3,type=3             ,gap=2.0f ,weight=0,booster=false}
        }

        ,new List<MapBirdData> // 템플릿 4
        {
             new MapBirdData(){x=3,y=1,type=4            ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=2,y=1,type=4            ,gap=2.0f ,weight=1,booster=false}
            ,new MapBirdData(){x=3,y=3,type=4            ,gap=2.0f ,weight=1,booster=false}
            ,new MapBirdData(){x=4,y=3,type=4            ,gap=2.0f ,weight=0,booster=true }
            ,new MapBirdData(){x=3,y=3,type=4            ,gap=2.0f ,weight=0,booster=true }
        }

        ,new List<MapBirdData>
        {
             new MapBirdData(){x=3,y=1,type=5            ,gap=2.0f ,weight=0,booster=false}
            ,new MapBirdData(){x=4,y=1,type=5            ,gap=2.0f ,weight=1,booster=false}
            ,new MapBirdData(){x=4,y=3,type=5            ,gap=2.0f ,weight=1,booster=false}
            ,new MapBirdData(){x=3,y=3,type=5            ,gap=2.0f ,weight=1,booster=false}
            ,new MapBirdData(){x=3,y=3,type=5            ,gap=2.0f ,weight=1,booster=false}
        }
    };







    
    public static void     SetSessionEndDateTimeString()
    {
        // Stored with DateTime.Now.ToString(), so the text is local time in the current culture's
        // format. Anything parsing it must use the same culture, or a locale change between
        // sessions can make it unreadable.
        PlayerPrefs.SetString("SessionEndDateTime" , System.DateTime.Now.ToString());
    }
    public static string   GetSessionEndDateTimeString()
    {
        // Returns an empty string until a session end has been saved, so callers must handle that
        // before parsing.
        return PlayerPrefs.GetString("SessionEndDateTime" , string.Empty);
    }
    
    public static void     SetSessionStartDateTimeString()
    {
        PlayerPrefs.SetString("SessionStartDateTime" , System.DateTime.Now.ToString());   
    }
    public static string   GetSessionStartDateTimeString()
    {
        // Returns an empty string until a session start has been saved.
        return PlayerPrefs.GetString("SessionStartDateTime" , string.Empty);
    }

    
    /// <summary>
    /// Picks the wave layout for a round count. The sequence has 10 entries, so layouts repeat
    /// every 10 rounds. For example, index 13 gives 13 % 10 = 3, which reads sequence entry 3,
    /// which is template 2.
    /// </summary>
    public List<MapBirdData>  GetBirdTemplateData(int index)
    {
        int templateIndex = 0;
        // In C#, % keeps the sign of the left side, so a negative index gives a negative mod. That
        // fails the check below, templateIndex stays 0, and template 0 is returned.
        int mod = index % mapBirdSequenceData.Count;
        
        if (0 <= mod && mod < mapBirdSequenceData.Count)
        {
            templateIndex = mapBirdSequenceData[mod];
        }
        
        // Guards against a sequence entry that has no matching template; any out-of-range value
        // falls back to template 0.
        if (0 <= templateIndex && templateIndex < mapBirdTemplateData.Count)
        {
            // Returns the stored list itself, not a copy, so a caller that edits it changes that
            // layout for every later round.
            return mapBirdTemplateData[templateIndex];
        }
        return mapBirdTemplateData[0];
    }
}
