/*
 * Runs the main menu scene, moving between the main menu, character selection and level selection
 * panels and then loading the "Gameplay" scene. Progress lives in PlayerPrefs: the chosen
 * character, one ownership flag per character, cash, unlocked and requested levels, and the
 * zero-based level index handed to gameplay. While browsing, CurrentActivePlayer is one index
 * shared by Players, PlayersCost, Power, Stamina and Speed, so those arrays must line up. Buying
 * checks the cached cash and then asks for confirmation, and a finished rewarded video adds 100
 * cash. Update animates three stat bars after every change of character.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Advertisements;
/// <summary>
/// Serializable so Unity can show and edit instances in the inspector; holds per-level numbers and
/// a task text.
/// </summary>
[System.Serializable]
public class LevelsConditions
{
    public int EnemiesPerLevel;
    public int EnergyInLevel;
    public bool BossLevel;
    public int BossNumber;

    public string LevelTask;
}

public class MainMenuController : MonoBehaviour
{
    [Header("Main Menu")]
    public string Android_RateusUrl;
    public string Android_MoreGamesURL;

    public string IOS_RateusUrl;
    public string IOS_MoreGamesURL;

    public Image CurrentPlayerImage;
    /// <summary>
    /// Index of the chosen character, used to pick the sprite from PlayerImages on the main menu.
    /// </summary>
    private int CurrentPlayer;
    public Sprite[] PlayerImages;
    public GameObject MainMenuPanel; 


    [Header("Player Selection")]
    public GameObject PlayerSelectionPanel;
    public Button OkButton;
    public Button BuyButton;
    public GameObject[] Players;
    public Text CashText;
    public Text CostText;
    public Text PlayerName;
    /// <summary>
    /// Cached copy of the saved cash, refreshed by UpdateCash; BuyPlayer compares against this
    /// copy, so UpdateCash must run before a purchase, as ChangePlayerButton ensures.
    /// </summary>
    public int PlayerCash;
    public int[] PlayersCost;
    public int CurrentActivePlayer;
    public GameObject PurchasePanel;

    public GameObject NotEnoughCashPanel;

    public GameObject AdFailedPanel;
    public GameObject AdSkippedPanel;
    public GameObject AdSuccessfullyPanel;

    public Image PlayerPower;
    public Image PlayerStamina;
    public Image PlayerSpeed;

    /// <summary>
    /// Target fill amounts per character, indexed by CurrentActivePlayer; Image.fillAmount is
    /// limited to 0 to 1, so larger targets stop at a full bar.
    /// </summary>
    public float[] Power;
    public float[] Stamina;
    public float[] Speed;

    /// <summary>
    /// Fill added per second; at 0.05 a bar aiming at 0.8 takes about 16 seconds to fill.
    /// </summary>
    public float SliderSpeed = 0.05f;
    /// <summary>
    /// Raised by ResetAndStartSlider so Update keeps growing the matching bar.
    /// </summary>
    private bool IsPower = false;
    private bool IsStamina= false;
    private bool IsSpeed= false;
    public Color[] PlayerSmokeColor;

    private int GlobalLevelNumber;

    [Header("Level Selection")]
    public GameObject LevelSelectionPanel;
    /// <summary>
    /// Number of level buttons, counted from the lowest level number, that UpdateLevelStatus
    /// enables.
    /// </summary>
    private  int CurrentLevelUnlocked;
    public GameObject LevelUnlockedParent;
    public List<GameObject>Levels;

    [Header("Other Variables")]
    public AudioClip ButtonSound;
    public AudioSource MainAudioSource;

    private void Start()
    {
        UniversalController.Instance.HideLoading();

        // GetInt returns 0 for a missing key, so on a first run character 0 is selected.
        CurrentPlayer = PlayerPrefs.GetInt("SelectedPlayer");
        ShowMainMenu();
        SetCurrentPlayerImage(CurrentPlayer);
		// Marks character 0 as owned, so it always shows the OK button instead of Buy.
		PlayerPrefs.SetInt ("Player0", 1);
    }

    private void DeleteInstance()
    {
    }
    private void Update()
    {
       // Each bar grows by SliderSpeed times the frame time until it is no longer below its
       // target; at 60 fps and 0.05 that is about 0.0008 per frame. The flag is cleared only when
       // the fill lands exactly on the target.
       if (IsPower && PlayerPower.fillAmount < Power[CurrentActivePlayer])
        {
            PlayerPower.fillAmount += (SliderSpeed) * Time.deltaTime;
        }
       else  if (IsPower && PlayerPower.fillAmount == Power[CurrentActivePlayer])
        {
            IsPower = false;
        }

       if (IsStamina && PlayerStamina.fillAmount < Stamina[CurrentActivePlayer])
        {
            PlayerStamina.fillAmount += (SliderSpeed) * Time.deltaTime;
        }
        else if (IsStamina && PlayerStamina.fillAmount == Stamina[CurrentActivePlayer])
        {
            IsStamina = false;
        }
       if (IsSpeed && PlayerSpeed.fillAmount < Speed[CurrentActivePlayer])
        {
            PlayerSpeed.fillAmount += (SliderSpeed) * Time.deltaTime;
        }
        else if (IsSpeed && PlayerSpeed.fillAmount == Speed[CurrentActivePlayer])
        {
            IsSpeed = false;
        }
    }

    /// <summary>
    /// Panel helpers toggle only when the state differs; activeInHierarchy is also false when a
    /// parent object is inactive.
    /// </summary>
    public void ShowMainMenu()
    {
        if (MainMenuPanel.activeInHierarchy == false)
        {
            MainMenuPanel.SetActive(true);
        }
    }

    public void HideMainMenu()
    {
        if (MainMenuPanel.activeInHierarchy == true)
        {
            MainMenuPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Goes straight to level selection with the saved character; UpdateLevelStatus rebuilds and
    /// unlocks the level buttons.
    /// </summary>
    public void PlayButton()
    {
        PlayButtonSound();
        HideMainMenu();
        ShowLevelSelection();
        UpdateLevelStatus();
    }

    public void RateUs()
    {
        PlayButtonSound();
        Application.OpenURL(Android_RateusUrl);
    }
    public void MoreGames()
    {
        PlayButtonSound();
        Application.OpenURL(Android_MoreGamesURL);
    }

    /// <summary>
    /// The sprite index is read from the CurrentPlayer field, not from the argument, so that field
    /// must be set first, as SelectPlayer does.
    /// </summary>
    public void SetCurrentPlayerImage(int CurrentPlayer)
    {
        CurrentPlayerImage.sprite= PlayerImages[this.CurrentPlayer];
    }

    private void ShowPlayerSelection()
    {
        if (PlayerSelectionPanel.activeInHierarchy == false)
        {
            PlayerSelectionPanel.SetActive(true);
        }
    }

    private void HidePlayerSelection()
    {
        if (PlayerSelectionPanel.activeInHierarchy == true)
        {
            PlayerSelectionPanel.SetActive(false);
        }
    }

    /// <summary>
    /// SetSavedPlayer must run before UpdateCost, because it sets CurrentActivePlayer, which
    /// UpdateCost uses to index PlayersCost.
    /// </summary>
    public void ChangePlayerButton()
    {
        PlayButtonSound();
        HideMainMenu();
        ShowPlayerSelection();
        SetSavedPlayer();
        UpdateCash();
        UpdateCost();
    }
    /// <summary>
    /// Hides every character model and shows the saved one; an ownership flag of 0 or a missing key
    /// shows Buy, a positive flag shows OK, and a negative one leaves both buttons as they were.
    /// </summary>
    public void SetSavedPlayer()
    {
        for (int i = 0; i < Players.Length; i++)
        {
            Players[i].SetActive(false);
        }

        CurrentActivePlayer = PlayerPrefs.GetInt("SelectedPlayer");
        Players[CurrentActivePlayer].SetActive(true);
        if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) == 0)
        {
            OkButton.gameObject.SetActive(false);
            BuyButton.gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) > 0)
        {
            OkButton.gameObject.SetActive(true);
            BuyButton.gameObject.SetActive(false);
        }
        ResetAndStartSlider();
    }
    /// <summary>
    /// Leaves without saving the browsed index, so the main menu image returns to CurrentPlayer.
    /// </summary>
    public void BackFromPlayersButton()
    {
        PlayButtonSound();
        HidePlayerSelection();
        ShowMainMenu();
        SetCurrentPlayerImage(CurrentPlayer);
    }
    /// <summary>
    /// Wraps to the first character after the last: with four players, index 3 becomes 0. The -1
    /// checks keep a -1 index from being used to hide a model.
    /// </summary>
    public void ShowNextPlayer()
    {
        PlayButtonSound();
        if (CurrentActivePlayer < Players.Length-1 && CurrentActivePlayer!=-1)
        {
            Players[CurrentActivePlayer].SetActive(false);
            CurrentActivePlayer =CurrentActivePlayer+1;
        }
        else
        {
            if (CurrentActivePlayer != -1)
            {
                Players[CurrentActivePlayer].SetActive(false);
            }
            
            CurrentActivePlayer = 0; 
        }
        Players[CurrentActivePlayer].SetActive(true); 
        if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) == 0)
        {
            OkButton.gameObject.SetActive(false);
            BuyButton.gameObject.SetActive(true);
        }
        else  if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) > 0)
        {
            OkButton.gameObject.SetActive(true);
            BuyButton.gameObject.SetActive(false);
        }
        ResetAndStartSlider();
        UpdateCost();

    }
    /// <summary>
    /// Wraps from the first character to the last: with four players, index 0 becomes 3.
    /// </summary>
    public void ShowPreviousPlayer()
    {
        PlayButtonSound();
        if (CurrentActivePlayer>0)
        {
            Players[CurrentActivePlayer].SetActive(false);
            CurrentActivePlayer = CurrentActivePlayer - 1;
        }
        else
        {
            Players[CurrentActivePlayer].SetActive(false);
            CurrentActivePlayer = Players.Length- 1;
        }
        Players[CurrentActivePlayer].SetActive(true);
        if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) == 0)
        {
            OkButton.gameObject.SetActive(false);
            BuyButton.gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) > 0)
        {
            OkButton.gameObject.SetActive(true);
            BuyButton.gameObject.SetActive(false);
        }
        ResetAndStartSlider();
        UpdateCost();

    }

    /// <summary>
    /// The label shows the GameObject name; all bars restart at zero and refill to the new
    /// character's values in Update.
    /// </summary>
    private void ResetAndStartSlider()
    {
        PlayerName.text = Players[CurrentActivePlayer].name;
        PlayerPower.fillAmount = 0f;
        PlayerStamina.fillAmount = 0f;
        PlayerSpeed.fillAmount = 0f;
        IsPower = true;
        IsStamina = true;
        IsSpeed = true;
    }

    private void UpdateCash()
    {
        CashText.text="Cash : "+ PlayerPrefs.GetInt("PlayerCash");
        PlayerCash = PlayerPrefs.GetInt("PlayerCash");
    }
    private void UpdateCost()
    {
        CostText.text = "Cost : " + PlayersCost[CurrentActivePlayer];
    }

    /// <summary>
    /// Saves the browsed character and goes directly to level selection; the main menu image is
    /// updated only when the player later returns through BackFromPlayersButton.
    /// </summary>
    public void SelectPlayer()
    {
        PlayButtonSound();
        PlayerPrefs.SetInt("SelectedPlayer", CurrentActivePlayer);
        CurrentPlayer = CurrentActivePlayer;
        HidePlayerSelection();
        UpdateLevelStatus();
        ShowLevelSelection();

    }
    /// <summary>
    /// Equal cash is enough: a cost of 500 with 500 cash opens the purchase panel.
    /// </summary>
    public void BuyPlayer()
    {
        PlayButtonSound();
        if (PlayerCash >= PlayersCost[CurrentActivePlayer])
        {
            ShowPurchasePanel();

        }
        else
        {
            ShowNotEnoughPanel();
        }
    }

    public void ShowPurchasePanel()
    {
        if (PurchasePanel.activeInHierarchy == false)
        {
            PurchasePanel.SetActive(true);
        }
    }

    public void HidePurchasePanel()
    {
        if (PurchasePanel.activeInHierarchy == true)
        {
            PurchasePanel.SetActive(false);
        }
    }

    public void ShowNotEnoughPanel()
    {
        if (NotEnoughCashPanel.activeInHierarchy == false)
        {
            NotEnoughCashPanel.SetActive(true);
        }
    }

    public void HideNotEnoughPanel()
    {
        if (NotEnoughCashPanel.activeInHierarchy == true)
        {
            NotEnoughCashPanel.SetActive(false);
        }
    }

    public void ShowAdFailedPanel()
    {
        if (AdFailedPanel.activeInHierarchy == false)
        {
            AdFailedPanel.SetActive(true);
        }
    }

    public void HideAdFailedPanel()
    {
        if (AdFailedPanel.activeInHierarchy == true)
        {
            AdFailedPanel.SetActive(false);
        }
    }
    public void ShowAdSkippedPanel()
    {
        if (AdSkippedPanel.activeInHierarchy == false)
        {
            AdSkippedPanel.SetActive(true);
        }
    }

    public void HideAdSkippedPanel()
    {
        if (AdSkippedPanel.activeInHierarchy == true)
        {
            AdSkippedPanel.SetActive(false);
        }
    }
    public void ShowAdSuccessfullyPanel()
    {
        if (AdSuccessfullyPanel.activeInHierarchy == false)
        {
            AdSuccessfullyPanel.SetActive(true);
        }
    }

    public void HideAdSuccessfullyPanel()
    {
        if (AdSuccessfullyPanel.activeInHierarchy == true)
        {
            AdSuccessfullyPanel.SetActive(false);
        }
    }
    /// <summary>
    /// Cash is not checked again here and relies on BuyPlayer; for example 700 minus a cost of 500
    /// saves 200. The ownership flag is stored, but the character is not selected.
    /// </summary>
    public void Purchase_Yes()
    {
        PlayButtonSound();
        HidePurchasePanel();
         PlayerCash = PlayerCash - PlayersCost[CurrentActivePlayer];
         PlayerPrefs.SetInt("Player" + CurrentActivePlayer, 1);
         PlayerPrefs.SetInt("PlayerCash", PlayerCash);
         BuyButton.gameObject.SetActive(false);
         OkButton.gameObject.SetActive(true);
         UpdateCash();
    }

    public void Purchase_No()
    {
        PlayButtonSound();
        HidePurchasePanel();
    }

    public void NotEnough_Ok()
    {
        PlayButtonSound();
        HideNotEnoughPanel();
    }

    /// <summary>
    /// The notice panel is hidden before the check, so if the "rewardedVideo" placement is not
    /// ready, nothing further appears.
    /// </summary>
    public void NotEnough_ShowVideo()
    {
        PlayButtonSound();
        HideNotEnoughPanel();

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }

    }

    /// <summary>
    /// Called by the ads SDK with the outcome; only a finished view pays out, so 150 cash becomes
    /// 250 and is saved before the label is refreshed.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                ShowAdSuccessfullyPanel();
                    PlayerCash = PlayerCash + 100;
                    PlayerPrefs.SetInt("PlayerCash", PlayerCash);
                    UpdateCash();
             
                break;
            case ShowResult.Skipped:
                ShowAdSkippedPanel();
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                ShowAdFailedPanel();
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
   

    public void AdSuccessfully_Ok()
    {
        PlayButtonSound();
        HideAdSuccessfullyPanel();
    }
    public void AdFailed_Ok()
    {
        PlayButtonSound();
        HideAdFailedPanel();
    }
    public void AdSkipped_Ok()
    {
        PlayButtonSound();
        HideAdSkippedPanel();
    }

    private void ShowLevelSelection()
    {
        if (LevelSelectionPanel.activeInHierarchy == false)
        {
            LevelSelectionPanel.SetActive(true);
        }
    }
    private void HideLevelSelection()
    {
        if (LevelSelectionPanel.activeInHierarchy == true)
        {
            LevelSelectionPanel.SetActive(false);
        }
    }
    /// <summary>
    /// The argument is the level number from the button; int.Parse throws on non-numeric text. It
    /// is stored zero-based, so "3" saves 2, and the loading screen is shown before the scene
    /// switch.
    /// </summary>
    public void LoadLevel(string Levelname)
    {
        PlayButtonSound();
        HideLevelSelection();
        print("Level Clicked" + Levelname);
        int levelNumber = int.Parse(Levelname);
        PlayerPrefs.SetInt("Level", levelNumber - 1);
        UniversalController.Instance.ShowLoading();
        SceneManager.LoadScene("Gameplay");
    }

    /// <summary>
    /// Always returns to character selection, even when level selection was reached through
    /// PlayButton.
    /// </summary>
    public void BackFromLevelsButton()
    {
        PlayButtonSound();
        HideLevelSelection();
        ShowPlayerSelection();
    }

    /// <summary>
    /// Reassigns the clip and restarts it, so a quick second tap cuts off the first sound.
    /// </summary>
    private void PlayButtonSound()
    {
        MainAudioSource.clip = ButtonSound;
        MainAudioSource.Play();
    }

    /// <summary>
    /// Disables every level button, then collects the children of the parent. Each child needs a
    /// Button and a fourth child holding a Text with an integer.
    /// </summary>
    private void GetAllLevelsFromParent()
    {
        for (int i = 0; i < LevelUnlockedParent.transform.childCount; i++)
        {
            LevelUnlockedParent.transform.GetChild(i).GetComponent<Button>().enabled=false;
            Levels.Add(LevelUnlockedParent.transform.GetChild(i).gameObject);
        }

        // Sorting by the parsed number makes hierarchy order irrelevant and orders labels "10",
        // "2", "1" as 1, 2, 10.
        Levels = Levels.OrderBy(lst => int.Parse(lst.transform.GetChild(3).GetComponent<Text>().text.Trim())).ToList();

    }

    /// <summary>
    /// Unlocks max(LevelUnlocked, LevelRequested + 1) levels: saved values 3 and 4 give 5, and a
    /// first run with both at 0 gives 1. The count must not exceed the number of level buttons.
    /// </summary>
    public void UpdateLevelStatus()
    {
        
        // A new list on every call keeps repeated visits from adding duplicate entries.
        Levels =new List<GameObject>();
        GetAllLevelsFromParent();
        CurrentLevelUnlocked = PlayerPrefs.GetInt("LevelUnlocked");
        int PlayerRequestedlevel= PlayerPrefs.GetInt("LevelRequested")+1;
        if (PlayerRequestedlevel >= CurrentLevelUnlocked)
        {
            CurrentLevelUnlocked = PlayerRequestedlevel;
        }
        for (int i = 0; i < CurrentLevelUnlocked; i++)
        {
            // Deactivates each unlocked level's fifth child and enables its button, which
            // GetAllLevelsFromParent had just disabled.
            Levels[i].transform.GetChild(4).gameObject.SetActive(false);
            Levels[i].GetComponent<Button>().enabled = true;
        }
    }
}
