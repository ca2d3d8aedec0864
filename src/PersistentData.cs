using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// PersistentData is a wrapper around the ES (Easy Save for Unity) plugin, allowing the game to save data as needed
/// Once ES is no longer needed or replaced, this script should be the only one that has to be changed
/// </summary>
public class PersistentData : Singleton<PersistentData>
{
    /// <summary>
    /// Delegates
    /// </summary>
    public delegate void DataLoadedDelegate();
    public delegate void DataCleardedDelegate();
    public delegate void DataUpdatedDelegate();
    public delegate void ItemUsedDelegate();
    public delegate void CharactersSetupDelegate();
    public delegate void PlayerLevelUpDelegate();

    /// <summary>
    /// Events
    /// </summary>
    public static event DataLoadedDelegate DataLoadedEvent;
    public static event DataCleardedDelegate DataClearedEvent;
    public static event DataUpdatedDelegate DataUpdatedEvent;
    public static event ItemUsedDelegate ItemUsedEvent;
    public static event CharactersSetupDelegate CharactersSetupEvent;
    public static event PlayerLevelUpDelegate PlayerLevelUpEvent;

    //All the different PlayerProfiles the game can hold
    public Profiles profileHolder;

    //The current Player Stats that are being used
    public PlayerStats playerStats;

    //The current PlayerProfile being used
    public int currentProfile;

    //Key name for PlayerPrefs
    private static string keyName = "PlayerData";

    /// <summary>
    /// Property to retreive the static playerStats from anywhere
    /// </summary>
    public static PlayerStats Stats
    {
        get
        {
            return Instance.playerStats;
        }
    }

    public static Profiles ProfileHolder
    {
        get
        {
            return Instance.profileHolder;
        }
    }

    //++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    #region Initialization Related Functions
    /// <summary>
    /// Singleton with holder on the persistent data object so it remains after changing levels, also loads the data
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        Load();
        SerializedCharacterSetup();
    }
    public void Update()
    {

    }

    /// <summary>
    /// If first ever loaded, will create the default account and save it
    /// </summary>
    static void SerializedCharacterSetup()
    {
        // A count of zero for "Assault" marks a fresh profile, so the defaults are given only
        // once.
        if (GetCharacterCount("Assault") == 0)
        {
            SetCharacter("Assault", 2);
            SetCharacter("Grenadier", 1);
            SetCharacter("Demolition", 1);
            SetCharacter("Flamer", 1);
            SetCharacter("Launcher", 1);
            // A slot must exist before the item can be bought, because BuyItem refuses items with
            // no slot.
            BuyItemSlot("medic", 0);
            BuyItem("medic", 0);
            BuyItemSlot("mag", 0);
            BuyItemSlot("mech", 0);
            BuyTeam("Blue", 0);
        }
    }

    #endregion
    //++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    #region Updating Stats Related Functions
    /// <summary>
    /// Handles the purchases of characters and saves if applicable
    /// </summary>
    /// <param name="name">Name of character to check</param>
    /// <param name="cost">Cost of Character</param>
    public static bool BuyCharacter(string name, int cost)
    {
        // Returns false without changes when gold is short; the gold can never go negative through
        // this path.
        if (cost > Stats.currentGold)
            return false;

        // Entries are matched by name, so each character has at most one entry and repeat buys
        // raise its count.
        var item = Stats.characterPurchases.FirstOrDefault(x => x.Key == name);
        if (item == null)
        {
            Stats.characterPurchases.Add(new DataItem<string, int>() { Key = name, Value = 1 });
        }
        else
        {
            item.Value++;
        }

        Stats.currentGold -= cost;
        Instance.Save();
        return true;
    }

    /// <summary>
    /// Sets the count of a character and saves if applicable
    /// </summary>
    /// <param name="name">Name of character to set</param>
    /// <param name="ammount">Count of Character</param>
    public static void SetCharacter(string name, int ammount)
    {
        var item = Stats.characterPurchases.FirstOrDefault(x => x.Key == name);
        if (item == null)
        {
            Stats.characterPurchases.Add(new DataItem<string, int>() { Key = name, Value = ammount });
        }
        else
        {
            item.Value = ammount;
        }

        Instance.Save();
    }

    /// <summary>
    /// Gets count of character
    /// </summary>
    public static int GetCharacterCount(string name)
    {
        var item = Stats.characterPurchases.FirstOrDefault(x => x.Key == name);
        return item == null ? 0 : item.Value;
    }

    /// <summary>
    /// Handles the purchases of item slots and saves if applicable
    /// </summary>
    /// <param name="name">Name of item to check</param>
    /// <param name="cost">Cost of item to check</param>
    public static bool BuyItemSlot(string name, int cost)
    {
        // Each item type is capped at 5 slots.
        if (cost > Stats.currentGold || GetItemSlotCount(name) >= 5)
            return false;

        var item = Stats.itemSlotPurchases.FirstOrDefault(x => x.Key == name);
        if (item == null)
        {
            Stats.itemSlotPurchases.Add(new DataItem<string, int>() { Key = name, Value = 1 });
        }
        else
        {
            item.Value++;
        }

        Stats.currentGold -= cost;
        Instance.Save();
        return true;
    }

    /// <summary>
    /// Handles the purchases of items and saves if applicable
    /// </summary>
    /// <param name="name">Name of item to check</param>
    /// <param name="cost">Cost of item to check</param>
    public static bool BuyItem(string name, int cost)
    {
        // The item count may never exceed its slot count or 5, and an item with no slot cannot be
        // bought.
        if (cost > Stats.currentGold || GetItemCount(name) >= 5 || GetItemSlotCount(name) == 0 || GetItemCount(name) >= GetItemSlotCount(name))
            return false;

        var item = Stats.itemPurchases.FirstOrDefault(x => x.Key == name);
        if (item == null)
        {
            Stats.itemPurchases.Add(new DataItem<string, int>() { Key = name, Value = 1 });
        }
        else
        {
            item.Value++;
        }

        Stats.currentGold -= cost;
        Instance.Save();
        return true;
    }

    /// <summary>
    /// Gets total item count
    /// </summary>
    public static int GetItemCount(string name)
    {
        var item = Stats.itemPurchases.FirstOrDefault(x => x.Key == name);
        return item == null ? 0 : item.Value;
    }

    /// <summary>
    /// Gets total item slot count
    /// </summary>
    public static int GetItemSlotCount(string name)
    {
        var item = Stats.itemSlotPurchases.FirstOrDefault(x => x.Key == name);
        return item == null ? 0 : item.Value;
    }

    /// <summary>
    /// Handles the purchases of teams and saves if applicable
    /// </summary>
    /// <param name="name">Name of item to check</param>
    /// <param name="cost">Cost of item to check</param>
    public static void BuyTeam(string name, int cost)
    {
        if (cost > Stats.currentGold)
            return;

        var item = Stats.purchasedTeams.FirstOrDefault(x => x.Key == name);
        if (item == null)
        {
            Stats.purchasedTeams.Add(new DataItem<string, int>() { Key = name, Value = 1 });
        }
        else
        {
            if (item.Value == 1)
                return;
            item.Value = 1;
        }

        Stats.currentGold -= cost;
        Instance.Save();
    }

    /// <summary>
    /// Checks if team is already purchased
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool IsTeamUnlocked(string name)
    {
        var item = Stats.purchasedTeams.FirstOrDefault(x => x.Key == name);
        // Any entry counts as unlocked, whatever its value.
        return item == null ? false : true;
    }

    /// <summary>
    /// Purchase and adds gold, saves if applicable
    /// </summary>
    /// <param name="ammount">Ammount of gold to add</param>
    public static void PurchaseCoins(int ammount)
    {
        Stats.currentGold += ammount;
        Instance.Save();
    }

    /// <summary>
    /// Raises the player level by one and saves if applicable
    /// </summary>
    public static void LevelUp()
    {
        Stats.currentPlayerLevel++;
        if (PlayerLevelUpEvent != null)
            PlayerLevelUpEvent();
        Instance.Save();
    }

    /// <summary>
    /// Sets the music volume
    /// </summary>
    /// <param name="volume"></param>
    public static void SetMusicVolume(float volume)
    {
        Stats.musicVolume = volume;
        Instance.Save();
    }

    /// <summary>
    /// Sets the sound volume and overwrites the NGUI sound volume
    /// </summary>
    /// <param name="volume"></param>
    public static void SetSoundVolume(float volume)
    {
        Stats.soundVolume = volume;
        Instance.Save();
        NGUITools.soundVolume = volume;
    }

    /// <summary>
    /// Sets both volumes
    /// </summary>
    /// <param name="music"></param>
    /// <param name="sound"></param>
    public static void SetVolumes(float music, float sound)
    {
        Stats.musicVolume = music;
        Stats.soundVolume = sound;
        NGUITools.soundVolume = sound;
    }

    /// <summary>
    /// Adds a DataItem for the shop items that are new
    /// </summary>
    public static void AddNewInShop(string[] type, int[] index, int[] level, string[] name)
    {
        // The four arrays are read by the same index, so each must be at least as long as type.
        for (int i = 0; i < type.Length; i++)
        {
            var item = Stats.newInShop.FirstOrDefault(x => x.Key == type[i] && x.Value == index[i]);
            bool addToList = true;
            var levelItem = Stats.newInShopLevelUsed.FirstOrDefault(x => x.Key == name[i]);
            // A name already marked at this level is skipped, so an item flagged new once per
            // level is not flagged again after the player saw it.
            if (levelItem != null && levelItem.Value == level[i])
            {
                addToList = false;
            }

            if (item == null && addToList)
            {
                Stats.newInShop.Add(new DataItem<string, int>() { Key = type[i], Value = index[i] });
                if (levelItem == null)
                {
                    Stats.newInShopLevelUsed.Add(new DataItem<string, int>() { Key = name[i], Value = level[i] });
                }
                else
                {
                    levelItem.Value = level[i];
                }
            }
        }
        Instance.Save();
    }

    /// <summary>
    /// Removes the data item of a shop item that is no longer new
    /// </summary>
    public static void RemoveNewInShop(string type, int index)
    {
        // After RemoveAt the next entry shifts into index i and is skipped, so only one of two
        // adjacent duplicates may be removed per call.
        for (int i = 0; i < Stats.newInShop.Count; i++)
        {
            if (Stats.newInShop[i].Key == type && Stats.newInShop[i].Value == index)
            {
                Stats.newInShop.RemoveAt(i);
            }
        }
        Instance.Save();
    }

    /// <summary>
    /// Checks if the shop item is new or not
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static bool IsNew(string type, int index)
    {
        var item = Stats.newInShop.FirstOrDefault(x => x.Key == type && x.Value == index);

        bool isnew = true;

        if (item == null)
        {
            isnew = false;
        }

        return isnew;
    }

    /// <summary>
    /// Checks if a item of a type is new
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool NewOfType(string type)
    {
        var item = Stats.newInShop.FirstOrDefault(x => x.Key == type);

        bool isnew = true;

        if (item == null)
        {
            isnew = false;
        }

        return isnew;
    }
    #endregion
    //++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    #region User Profiles Functions
    /// <summary>
    /// Used to clear and reset the data to the first form.
    /// </summary>
    public static void ClearData()
    {
        // Deletes the stored key, then reloads so the defaults can be set up again.
        ConvertToES.DeleteKey(keyName);
        Instance.Load();

        if (DataClearedEvent != null)
        {
            DataClearedEvent();
        }
        SerializedCharacterSetup();
        if (DataUpdatedEvent != null)
            DataUpdatedEvent();
    }

    /// <summary>
    /// Creates a new profile and adds it to a list, then saves it
    /// </summary>
    public static void CreateProfile(string name)
    {
        bool create = false;

        int fillAccount = -1;
        for (int i = 0; i < ProfileHolder.profiles.Count; i++)
        {
            // Reuses the first empty or unnamed slot; setting i to 5 ends the loop since at most 4
            // profiles exist.
            if (ProfileHolder.profiles[i] == null || ProfileHolder.profiles[i].profileName == "New Account")
            {
                fillAccount = i;
                i = 5;
            }
        }

        // A new profile is appended only when no slot can be reused and fewer than 4 profiles
        // exist.
        if (fillAccount == -1 && ProfileHolder.profiles.Count < 4)
        {
            create = true;
        }

        if (create || fillAccount != -1)
        {
            PlayerProfile createdProfile = new PlayerProfile();
            createdProfile.profileName = name;
            createdProfile.profileStats = new PlayerStats();
            if (fillAccount != -1)
            {
                ProfileHolder.profiles[fillAccount] = createdProfile;
            }
            else
            {
                ProfileHolder.profiles.Add(createdProfile);
            }
            // The stats stay the current profile's, the new one's when it took the current slot.
            Instance.playerStats = ProfileHolder.profiles[Instance.currentProfile].profileStats;

            Instance.Save();
        }
    }

    /// <summary>
    /// Edits the profile at an index to a specific value
    /// </summary>
    public static void EditAccount(int slot, string newName)
    {
        // The slot is not range checked; an invalid slot throws.
        Instance.profileHolder.profiles[slot].profileName = newName;
        Instance.Save();
    }

    /// <summary>
    /// Deletes a profile at an index
    /// </summary>
    public static void DeleteAccount(int slot)
    {
        // Removing a profile shifts later profiles down, so currentProfile follows its profile; when
        // the current one goes, the first profile left is picked.
        Instance.profileHolder.profiles.RemoveAt(slot);
        if (slot < Instance.currentProfile)
            Instance.currentProfile--;
        else if (slot == Instance.currentProfile)
            PickProfile(0);
        Instance.Save();
    }

    /// <summary>
    /// Assigns a profile to the playerstats and sets it as the current profile being used
    /// </summary>
    /// <param name="slot"></param>
    public static void PickProfile(int slot)
    {
        Debug.Log("Picked Profile");
        // Out-of-range or null slots are ignored, and no event is raised for them.
        if (slot < Instance.profileHolder.profiles.Count && Instance.profileHolder.profiles[slot] != null)
        {
            Instance.playerStats = ProfileHolder.profiles[slot].profileStats;
            Instance.currentProfile = slot;
            Instance.Save();
            if (DataUpdatedEvent != null)
                DataUpdatedEvent();
        }
    }

    /// <summary>
    /// Gets the current profile name
    /// </summary>
    /// <returns></returns>
    public static string GetCurrentProfileName()
    {
        // Reads currentProfile without a range check.
        return ProfileHolder.profiles[Instance.currentProfile].profileName;
    }

    /// <summary>
    /// Serializable profile holder, makes it easy to save, and load, and will allow for profiles to be picked
    /// </summary>
    [Serializable]
    public class Profiles
    {
        public int lastPickedProfile;
        public bool hasEnteredGame;
        public List<PlayerProfile> profiles = new List<PlayerProfile>();
    }
    #endregion
    //++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    #region Saving And Loading
    /// <summary>
    /// Assigns the player stats to the current profile in use so that it will be used
    /// </summary>
    /// <param name="slot"></param>
    void AssignProfile(int slot)
    {
        // Shares the profile's stats object, so changes to playerStats change that profile.
        playerStats = ProfileHolder.profiles[slot].profileStats;
        currentProfile = slot;
    }

    void Save()
    {
        // The profiles (the current stats are the current profile's) go to PlayerPrefs as XML.
        profileHolder.lastPickedProfile = currentProfile;
        PlayerPrefs.SetString(keyName, UniversalSerializer.DumpXML(profileHolder));
        PlayerPrefs.Save();
    }
    void Load()
    {
        if (PlayerPrefs.HasKey(keyName))
        {
            profileHolder = UniversalSerializer.LoadXML<Profiles>(PlayerPrefs.GetString(keyName));
            AssignProfile(profileHolder.lastPickedProfile);
        }
        else
        {
            // No saved data (a first start or cleared data): one default account with fresh stats.
            profileHolder = new Profiles();
            profileHolder.profiles.Add(new PlayerProfile() { profileStats = new PlayerStats() });
            AssignProfile(0);
            Save();
        }
    }

    #endregion
    //++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    #region Default Account, cheats
    /// <summary>
    /// Test cheat
    /// </summary>
    private void CheatOnGold()
    {
        playerStats.currentGold += 1000;
        Save();
    }
    #endregion
    //++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    #region Classes
    /// <summary>
    /// Serializabled player stats
    /// </summary>
    [Serializable]
    public class PlayerStats
    {
        public int currentPlayerLevel;
        public int currentGold;
        public int hoursPlayed;
        public int minutesPlayed;
        public int kills;
        public int deaths;
        public int exp;
        public int gameProgress;
        public float musicVolume = 0.2f;
        public float soundVolume = 1.0f;

        public List<DataItem<string, int>> characterPurchases = new List<DataItem<string, int>>();
        public List<DataItem<string, int>> itemSlotPurchases = new List<DataItem<string, int>>();
        public List<DataItem<string, int>> itemPurchases = new List<DataItem<string, int>>();
        public List<DataItem<string, int>> purchasedTeams = new List<DataItem<string, int>>();

        public List<DataItem<string, int>> newInShop = new List<DataItem<string, int>>();
        public List<DataItem<string, int>> newInShopLevelUsed = new List<DataItem<string, int>>();

        /// <summary>
        /// Default rank for a new profile.
        /// </summary>
        public string rank = "A";
    }

    //Two types that will be needed a lot for saving shop contents and lists
    [Serializable]
    public class DataItem<T1, T2>
    {
        public T1 Key;
        public T2 Value;
    }

    /// <summary>
    /// Serializable profile setup
    /// </summary>
    [Serializable]
    public class PlayerProfile
    {
        public PlayerStats profileStats;
        /// <summary>
        /// This default name marks a slot that CreateProfile may reuse.
        /// </summary>
        public string profileName = "New Account";
    }
    #endregion
}
