/*
 * Character picker: Initialize loads every PapiType asset under Resources/Papi, seeds PlayerPrefs
 * unlock keys and shows the saved choice, so it must run before the other methods. Unlocks go in
 * order: CanUnlockItem compares the hit count with the next threshold, and UpdateUnlockItem saves
 * and shows the newly unlocked character. Next and previous cycle through every entry but the
 * last, which SetItem shows for any locked character. Each selection saves currentItem and
 * refreshes the speech bubble.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Item
{
}

public class QuickSelectShop : ZSingleton<QuickSelectShop>
{
    /// <summary>
    /// Sibling component fetched in Initialize; SetItem passes it the character data to show.
    /// </summary>
    FDGameSceneArrow gameMgr;

    [Header("ActionButtons")]
    [SerializeField]Button prevButton;
    [SerializeField]Button nextButton;

    [Header("AudioClips")]
    [SerializeField]
    private AudioClip audioButton;

    [SerializeField]
    int currentUnlockedItem;
    [SerializeField] 
    int currentItem;

    [Header("ScoresToUnlock")]
    [SerializeField]
    List<int> listOfPogiPointsToUnlock = new List<int>();
    
    List<string> ListOfStrings = new List<string>();

    [Header("Item Locked")]
    [SerializeField] PapiType lockedPapi;

    [SerializeField]List<PlayerData> ListOfPapiType= new List<PlayerData>();

    [Header("SpeechBubble")]
    [SerializeField] Text textMessage;
    [SerializeField] Text textPapi;
    [SerializeField]Image speechBubble;

    [SerializeField]GameObject questionMark;
    Object[]data;
    int curItem;

    public void Awake()
    {

    }

    public void Initialize()
    {
        if (gameMgr == null)
        {
            gameMgr = GetComponent<FDGameSceneArrow>();
        }

        data = Resources.LoadAll("Papi", typeof(PapiType));

        PapiType papiType;
        foreach (var item in data)
        {
            papiType = (PapiType)item;
            ListOfPapiType.Add(papiType.playerData);
        }
            
        //Initialize item 0
        for (int i = 0; i < 2; i++)
        {
            if(i == 0)
                PlayerPrefs.SetInt("item" + i, 1);
            else if (!PlayerPrefs.HasKey("item" + i))
                PlayerPrefs.SetInt("item" + i, 0);
        }

        //Current item
        if (!PlayerPrefs.HasKey("currentItem"))
        {
            PlayerPrefs.SetInt("currentItem", 0);
        }
        else
        {
            curItem = PlayerPrefs.GetInt("currentItem");
        }

        if (!PlayerPrefs.HasKey("totalItemsUnlocked"))
        {
            PlayerPrefs.SetInt("totalItemsUnlocked", 0);
        }
        else
        {
            currentUnlockedItem = PlayerPrefs.GetInt("totalItemsUnlocked");
        }

        // Copies the saved flags of items 0 to 2 into the list; a key never written reads as 0 and
        // leaves that item locked.
        for (int i = 0; i < 3; i++)
        {
            if (PlayerPrefs.GetInt("item" + i) > 0)
            {
                Debug.Log("ItemIsUnlocked: " + i);
                ListOfPapiType[i].isUnlocked = true;
            }
            else
            {
                Debug.Log("ItemIsLocked: " + i);
                ListOfPapiType[i].isUnlocked = false;
            }
        }
        
        SetItem(curItem);
    }

    public bool CanUnlockItem()
    {
        int currentStarPoints = GameScene.instance.GetCurrentHits();
        // Returns false once every threshold is used; with thresholds 10 and 25, one unlock done
        // and 30 hits, 25 <= 30 gives true.
        if (currentUnlockedItem >= listOfPogiPointsToUnlock.Count)
        {
            return false;
        }

        bool isUnlockable = listOfPogiPointsToUnlock[currentUnlockedItem] <= currentStarPoints ? true : false;

        return isUnlockable;
    }

    public void UpdateUnlockItem()
    {
        // The count doubles as the next item's index, so the first unlock saves and shows item 1.
        currentUnlockedItem++;

        Debug.Log("Unlocked Item: " + currentUnlockedItem);

        PlayerPrefs.SetInt("totalItemsUnlocked", currentUnlockedItem);

        PlayerPrefs.SetInt("item" + currentUnlockedItem, 1);

        Debug.Log("item: " + PlayerPrefs.GetInt("item" + currentUnlockedItem));
        ListOfPapiType[currentUnlockedItem].isUnlocked = true;
        SetItem(currentUnlockedItem);
    }

    public void ShowButtons(bool p_willShowButtons)
    {
        prevButton.gameObject.SetActive(p_willShowButtons);
        nextButton.gameObject.SetActive(p_willShowButtons);
        speechBubble.gameObject.SetActive(p_willShowButtons);
    }

    public void SetItem(int p_idx)
    {
        curItem = p_idx;
        PlayerPrefs.SetInt("currentItem", curItem);
        GenerateRandomText();

        int itemValue = PlayerPrefs.GetInt("item" + p_idx);

        // Reads the saved key rather than isUnlocked; a locked item shows the last list entry
        // instead of its own.
        if (itemValue == 1)
        {//item unlocked show character
            gameMgr.SetupPapi(ListOfPapiType[curItem]);
        }
        else
        {//item locked show a hidden/mysterious papi
            gameMgr.SetupPapi(ListOfPapiType[ListOfPapiType.Count - 1]);
        }
    }

    public string GetLockedMessage()
    {
        // Item k's threshold sits at index k-1, matching the order CanUnlockItem uses.
        int tempItem = curItem - 1;
        string message = string.Empty + listOfPogiPointsToUnlock[tempItem] + " POGI POINTS TO UNLOCK";
        return message;
    }

    public void CallBack_NextCharacter()
    {

        curItem++;
        // Wraps over Count-1 entries so the last one is skipped; with 4 entries, 2 steps to 3 and
        // wraps to 0.
        curItem = (int)Mathf.Repeat(curItem, ListOfPapiType.Count - 1);
        SetItem(curItem);
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(this.audioButton);
    }

    public void CallBack_PrevCharacter()
    {
        curItem--;
        // Going back from 0 gives -1, which Repeat over 3 entries turns into 2.
        curItem = (int)Mathf.Repeat(curItem, ListOfPapiType.Count - 1);
        SetItem(curItem);
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(this.audioButton);

    }

    void GenerateRandomText()
    {
        PlayerData tempData = ListOfPapiType[curItem];
        // The integer Range leaves out its top value, so every speech index from 0 to Count-1 can
        // be drawn.
        int tempRand = UnityEngine.Random.Range(0, tempData.Speeches.Count);
        textMessage.text = tempData.isUnlocked ? tempData.Speeches[tempRand] :GetLockedMessage();
        textPapi.text =  tempData.isUnlocked? "- " + tempData.Name : "-?????";
        questionMark.SetActive(!tempData.isUnlocked);
    }
}
