using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#if UNITY_ADVERTISEMENT
using UnityEngine.Advertisements;

#endif

public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager _instance;
    public GameObject cam1;
    public GameObject cam2;
    public GameObject allcarsset;
    public GameObject allcarsmainset;
    #region UI Objs
    public enum e_PageState
    {
        None,
        Upgrade,
        Store,
        LevelSelection
    }
    public e_PageState m_PageState;
    [Header("UI Objs")]
    public Text Text_TotalCoins;
    public GameObject mg_Btns;
    public GameObject mg_Upgrade;
    public GameObject mg_Store;
    public GameObject mg_Levelselect;
    public GameObject mg_Scroll;
    #endregion

    #region Upgrade Details
    [Header("Upgrade Details")]
    public GameObject mg_VehicleObj;
    public GameObject mg_Stage;
    public int mi_VehicleID;
    public GameObject[] mg_Vehicles;
    public int[] mi_VehicleCost;
    public GameObject mg_BtnNext;
    public GameObject mg_BtnPrev;
    public GameObject mg_BtnFB;
    public GameObject mg_BtnBuy;
    public GameObject mg_BtnPlay;
    public GameObject mg_Btn75offer;
    public GameObject skip_btn;
    public Text Text_VehicleCost;
    public static int _iVehiclecount;
    public static int _iLevelscount;
    public Transform mt_StPoint;
    public Transform mt_EndPoint;
    public Transform mt_ShowcasePos;
    #endregion

    #region InApp Texts
    [Header(" InApp Texts")]
    public Text[] Text_InappText;
    #endregion

    #region Button Click
    bool is_Next;
    bool is_Prev;

    #endregion
    public GameObject UpHUD;


    #region Extra Popups
    [Header("Extra Popups")]
    public GameObject mg_UAVehicles;
    public GameObject mg_UALevels;
    #endregion

    // Use this for initialization
    void Awake()
    {

        _instance = this;
        AdManager.instance.RunActions(AdManager.PageType.Upgrade, StaticVariables.iCurrentLevel, 0);

    }
    void Start()
    {

        Update_CoinsText();

        mi_VehicleID = StaticVariables.sv_icurrentCar;
        Debug.Log("---- Selected Vehicle:::: " + mi_VehicleID);
        Call_Page(e_PageState.Upgrade);

        if (mi_VehicleID == 0)
        {
            is_Next = true;
        }


        if (StaticVariables.strUnlockedVehicles != StaticVariables.strUnlockedVehiclesRef)
        {

            AudioListener.volume = StaticVariables.iSoundStatus;
        }

        if (SoundsHandler.Instance)
            SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.Menu);


        for (int i = 0; i < Text_InappText.Length; i++)
        {
        }

        Invoke("Call_AD", 1.0f);



        //------inapp diceounts show and hide in cardetail page
        if (StaticVariables.iUnlockLevels == 3 && StaticVariables.iUnlockLevels != StaticVariables.iTotalLevels && PlayerPrefs.GetInt("inappupgrade") == 1 ||
            StaticVariables.iUnlockLevels == 6 && StaticVariables.iUnlockLevels != StaticVariables.iTotalLevels && PlayerPrefs.GetInt("inappupgrade") == 1)
        {
            PlayerPrefs.SetInt("inappupgrade", 0);
        }

        //----75%off specil offer at page UpgradePage
        if (PlayerPrefs.GetString(StaticVariables.specil75car) == "true")
        {
            if (StaticVariables.strUnlockedVehicles != StaticVariables.strUnlockedVehiclesRef)
            {
                mg_Btn75offer.SetActive(true);
            }
            else
            {
                mg_Btn75offer.SetActive(false);
            }
        }

        activemaincam();
    }
    public void activemaincam()
    {

        cam1.SetActive(false);
        cam2.SetActive(true);
        allcarsset.SetActive(false);
        skip_btn.SetActive(false);
        allcarsmainset.SetActive(true);
        mg_Upgrade.SetActive(true);
        mg_BtnNext.SetActive(true);


    }

    void Call_AD()
    {
    }
    public void hideStore()
    {
        mg_VehicleObj.SetActive(true);
        DisplayVehicle();
        mg_Scroll.SetActive(false);
        mg_Levelselect.GetComponent<PageAnimHandler>().Call_TweenOut();
        mg_Upgrade.GetComponent<PageAnimHandler>().Call_TweenIn();
        mg_Btns.GetComponent<PageAnimHandler>().Call_TweenIn();
        mg_Store.SetActive(false);
    }

    void Call_Page(e_PageState mstate)
    {
        m_PageState = mstate;
        switch (mstate)
        {
            case e_PageState.Upgrade:
                _iVehiclecount = _iVehiclecount + 1;
                if (_iVehiclecount == 10 && StaticVariables.strUnlockedVehicles != StaticVariables.strUnlockedVehiclesRef)
                {
                    _iVehiclecount = 0;
                    Call_UnlockAllVehiclesPage(true);
                }

                mg_VehicleObj.SetActive(true);
                DisplayVehicle();
                mg_Scroll.SetActive(false);
                mg_Levelselect.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Upgrade.GetComponent<PageAnimHandler>().Call_TweenIn();
                mg_Btns.GetComponent<PageAnimHandler>().Call_TweenIn();
                mg_Store.SetActive(false);
                break;

            case e_PageState.Store:
                mg_Scroll.SetActive(false);
                mg_VehicleObj.SetActive(false);
                mg_Upgrade.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Btns.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Levelselect.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Store.SetActive(true);
                break;

            case e_PageState.LevelSelection:
                if (StaticVariables.iUnlockLevels != StaticVariables.iTotalLevels)
                {
                    _iLevelscount = _iLevelscount + 1;
                    if (_iLevelscount == 15)
                    {
                        _iLevelscount = 0;

                        Call_UnlockAllLevelsPage(true);

                    }

                }

                mg_VehicleObj.SetActive(false);
                mg_Scroll.SetActive(true);
                StaticVariables.IsShowCameraInStart = true;
                mg_Levelselect.GetComponent<PageAnimHandler>().Call_TweenIn();
                mg_Upgrade.GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_Btns.GetComponent<PageAnimHandler>().Call_TweenOut();
                break;
        }
    }

    void Update_CoinsText()
    {
        Text_TotalCoins.text = string.Empty + StaticVariables.iTotalCoins;
    }

    void delayForLvelSelAd()
    {
    }

    #region  Click Events
    public void OnBtnClick(string _str)
    {
        if (SoundsHandler.Instance)
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Button);

        switch (_str)
        {
            case "Btn_Play":
                char[] arr = StaticVariables.strUnlockedVehicles.ToCharArray();
                if (arr[mi_VehicleID] == '1')
                {
                    Call_Page(e_PageState.LevelSelection);

                    if (AdManager.instance)
                    {
                        AdManager.instance.RunActions(AdManager.PageType.LvlSelection, StaticVariables.iCurrentLevel, 0);
                    }
                    

                    StaticVariables.sv_icurrentCar = mi_VehicleID;
                    Debug.Log("Selected Car" + StaticVariables.sv_icurrentCar);

                    //------inapp diceounts show and hide in level sel page

                    if (StaticVariables.iUnlockLevels == 4 && StaticVariables.iUnlockLevels != StaticVariables.iTotalLevels && PlayerPrefs.GetInt("inalllevels") == 1)
                    {
                        print("************levelInAPP Call One Time Only after level4***************");
                        PlayerPrefs.SetInt("inalllevels", 0);
                    }


                    Debug.Log("---- Play ");
                }
                else
                {
                    Debug.Log("Locked");
                    AdManager.instance.BuyItem(1, true, mg_BtnPlay);

                }
                break;
            case "Btn_Store":
                Call_Page(e_PageState.Store);
                Debug.Log("---- Play ");
                break;
            case "Btn_UpBack":
                mg_VehicleObj.SetActive(false);

                StaticVariables.str_SceneToLoad = "F_Menu";
                SceneManager.LoadScene("LoadingScene");
                break;
            case "Bnt_Buy":

                PurchaseCheck();

                break;
            case "Btn_FBShare":
                Invoke("OnShareSuccess", 1.0f);
                break;
            case "Btn_NextUpgrade":
                if (mi_VehicleID < 14)
                {
                    is_Next = true;
                    is_Prev = false;
                    mi_VehicleID++;
                    DisplayVehicle();
                }
                break;
            case "Btn_PrevUpgrade":
                if (mi_VehicleID != 0)
                {
                    is_Prev = true;
                    is_Next = false;
                    mi_VehicleID--;
                    DisplayVehicle();
                }
                break;
            case "Btn_MG":

                AdManager.instance.ShowMoreGames();
                break;

            case "Btn_LSBack":
                Call_Page(e_PageState.Upgrade);
                break;

            case "Btn_UnlockAllLevels":

                break;

            case "Btn_UnlockAllUpgrades":

                break;

            case "Btn_UnlockAll":

                break;

            case "Btn_FreeCash":

                break;

            case "Btn_CloseUnlockVehicles":
                delayForLvelSelAd();
                Call_UnlockAllVehiclesPage(false);
                break;
            case "Btn_CloseUnlockLevels":
                delayForLvelSelAd();
                Call_UnlockAllLevelsPage(false);
                break;
        }
    }
    #endregion
    public void ShowUpHUD(bool show)
    {
        UpHUD.SetActive(show);
    }

    public void DisplayVehicle()
    {

        if (mi_VehicleID < 14)
        {
            mg_BtnNext.SetActive(true);
        }
        else
        {
            mg_BtnNext.SetActive(false);
        }

        if (mi_VehicleID < 1)
        {
            mg_BtnPrev.GetComponent<Image>().enabled = false;
        }
        else
        {
            mg_BtnPrev.GetComponent<Image>().enabled = true;
        }

        Invoke("Set_Details", 0.25f);
    }




    IEnumerator DisableVehicle(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (is_Next && mi_VehicleID != 0)
        {
            mg_Vehicles[mi_VehicleID - 1].SetActive(false);
        }
        if (is_Prev)
        {
            mg_Vehicles[mi_VehicleID + 1].SetActive(false);
        }
        mg_Stage.GetComponent<RotateObject>().enabled = true;
    }
    void Set_Details()
    {

        for (int i = 0; i < mg_Vehicles.Length; i++)
        {
            mg_Vehicles[i].SetActive(false);
        }


        if (is_Next)
        {
            Debug.Log("---- NEXT");

            mg_Vehicles[mi_VehicleID].SetActive(true);
            mg_Vehicles[mi_VehicleID].transform.position = new Vector3(mt_StPoint.position.x, mg_Vehicles[mi_VehicleID].transform.position.y, mt_StPoint.position.z);

            iTween.MoveTo(mg_Vehicles[mi_VehicleID], iTween.Hash(
                "x", mt_ShowcasePos.position.x,
                "z", mt_ShowcasePos.position.z,
                "time", .75f,
                "islocal", true,
                "easetype", iTween.EaseType.linear));
            if (mi_VehicleID != 0)
            {
                iTween.MoveTo(mg_Vehicles[mi_VehicleID - 1], iTween.Hash(
                    "x", mt_EndPoint.position.x,
                    "z", mt_EndPoint.position.z,
                    "time", .75f,
                    "easetype", iTween.EaseType.linear));
            }
            StartCoroutine(DisableVehicle(.75f));
        }

        else if (is_Prev)
        {
            mg_Vehicles[mi_VehicleID].SetActive(true);


            iTween.MoveTo(mg_Vehicles[mi_VehicleID], iTween.Hash(
                "x", mt_ShowcasePos.position.x,
                "z", mt_ShowcasePos.position.z,
                "time", .75f,
                "islocal", true,
                "easetype", iTween.EaseType.linear));
            iTween.MoveTo(mg_Vehicles[mi_VehicleID + 1], iTween.Hash(
                "x", mt_StPoint.position.x,
                "z", mt_StPoint.position.z,
                "time", .75f,
                "easetype", iTween.EaseType.linear));

            StartCoroutine(DisableVehicle(.75f));
        }
        else
        {
            for (int i = 0; i < mi_VehicleID; i++)
            {
                mg_Vehicles[i].transform.position = new Vector3(mt_EndPoint.position.x, mg_Vehicles[i].transform.position.y, mt_EndPoint.position.z);
            }
            mg_Vehicles[mi_VehicleID].SetActive(true);
            iTween.MoveTo(mg_Vehicles[mi_VehicleID], iTween.Hash(
                "x", mt_ShowcasePos.position.x,
                "z", mt_ShowcasePos.position.z,
                "time", .75f,
                "islocal", true,
                "easetype", iTween.EaseType.linear));
            if (mi_VehicleID != 0)
            {
                iTween.MoveTo(mg_Vehicles[mi_VehicleID - 1], iTween.Hash(
                    "x", mt_EndPoint.position.x,
                    "z", mt_EndPoint.position.z,
                    "time", .75f,
                    "easetype", iTween.EaseType.linear));
            }
            StartCoroutine(DisableVehicle(.75f));
        }



        char[] arr = StaticVariables.strUnlockedVehicles.ToCharArray();
        if (arr[mi_VehicleID] == '1') // if purchased
        {
            mg_BtnPlay.SetActive(true);
            mg_BtnBuy.SetActive(false);
            mg_BtnFB.SetActive(false);
        }
        else
        {
            Text_VehicleCost.text = string.Empty + mi_VehicleCost[mi_VehicleID];
            mg_BtnBuy.SetActive(true);
            mg_BtnFB.SetActive(false);
        }

        LevelSelectionHandler._instance.Check_BtnVis();
    }

    void PurchaseCheck()
    {
        if (mi_VehicleCost[mi_VehicleID] <= StaticVariables.iTotalCoins)
        {
            Debug.Log("---- Purchase  Success");
            StaticVariables.iTotalCoins = StaticVariables.iTotalCoins - mi_VehicleCost[mi_VehicleID];
            Update_CoinsText();

            char[] arr = StaticVariables.strUnlockedVehicles.ToCharArray();
            arr[mi_VehicleID] = '1';
            StaticVariables.strUnlockedVehicles = string.Empty;
            foreach (char item in arr)
            {
                StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehicles + item.ToString();
            }
            Set_Details();
        }
        else
        {
            Debug.Log("----  Call Inapp Purchase");
        }
    }

    void OnShareSuccess()
    {
        char[] arr = StaticVariables.strUnlockedVehicles.ToCharArray();
        arr[1] = '1';
        StaticVariables.strUnlockedVehicles = string.Empty;
        foreach (char item in arr)
        {
            StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehicles + item.ToString();
        }
        Set_Details();
    }




    void UnlockAllUpgrades()
    {
        StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehiclesRef;
        LevelSelectionHandler._instance.Check_BtnVis();
        Set_Details();
    }


    public void Call_UnlockAllVehiclesPage(bool _status)
    {
        mg_UAVehicles.SetActive(_status);
    }

    public void Call_UnlockAllLevelsPage(bool _status)
    {
        mg_UALevels.SetActive(_status);
    }

}
