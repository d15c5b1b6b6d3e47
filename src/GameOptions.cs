using I2.Loc;
using UnityEngine;

/// <summary>
/// Singleton GameObject/Controller/Loader script that handles PlayerPrefs saving & loading, and keeps game options 
/// </summary>
public class GameOptions : MonoBehaviour
{

    #region Variables
    public bool femaleAvatar;
    public int languageIndex = 0;
    public string[] languageNames;
    public float musicVolume;
    public float sfxVolume;
    public MixLevels mixLevels;
    private bool audioVolumeSet = false;
    public int portraitMode = 0;

    [SerializeField] private string versionName;
    [SerializeField] private bool clearPrefsOnVersionMismatch;
    #endregion

    #region Properties
    public int genderIndex
    {
        // Stored as an int index so it can be used as an array position and saved with
        // PlayerPrefs.SetInt; any value above 0 counts as female, so both 1 and 5 give index 1.
        get { return (femaleAvatar == true) ? 1 : 0; }
        // The raw value is saved rather than 0 or 1, so a value of 5 is written as 5; LoadPrefs
        // only treats an exact 1 as female, so it would load back as male.
        set { femaleAvatar = value > 0; PlayerPrefs.SetInt("femaleAvatar", value); }
    }
    #endregion

    #region Unity Methods
    // Make a private instance of the script
    private static GameOptions _instance;

    // Get or make an instance of the script, making it stay between levels if it wasn't instantiated
    public static GameOptions instance
    {
        get
        {
            // object.Equals is used instead of ==, so a destroyed component that Unity treats as
            // null is not replaced here.
            if (object.Equals(_instance, null))
            {
                Object[] results = Object.FindObjectsOfType(typeof(GameOptions));
                if (results != null && results.Length > 0)
                {
                    _instance = results[0] as GameOptions;
                }
            }

            // If no GameOptions exists in the scene, one is created on a new GameObject; its
            // serialized fields then keep their code defaults, such as an empty languageNames and
            // no mixLevels.
            if (object.Equals(_instance, null))
            {
                GameObject go = new GameObject("GameOptions", typeof(GameOptions));
                _instance = go.GetComponent<GameOptions>();
            }

            return _instance;
        }
    }

    private void Awake()
    {
        // Keeps the options object alive across scene loads so later scenes share the same loaded
        // values.
        DontDestroyOnLoad(this.gameObject);

        // The version check must run before LoadPrefs, or the stale values would already have been
        // read into the fields.
        if (clearPrefsOnVersionMismatch)
        {
            CheckForcedClear();
        }

        LoadPrefs();
    }

    //If the player is using a version of the game data that does not match the project version, clear the PlayerPrefs
    void CheckForcedClear()
    {
        // A missing key is treated as a mismatch, so the first run also clears everything and then
        // stores the current version.
        if (!PlayerPrefs.HasKey("VersionName") || versionName != PlayerPrefs.GetString("VersionName"))
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("VersionName", versionName);
            Debug.Log("PlayerPrefs deleted after development version update");
        }
    }

    // Start is called when the game is loaded first
    void Start()
    {
        // Set the initial audio and language preferences
        SetVolume();
        SetCurrentLanguage();
    }

    // Update is called once per frame
    void Update()
    {
        //SetVolume can fail during LoadPrefs, so loop if it fails
        if(!audioVolumeSet)
        {
            SetVolume();
        }

        //Check to see if the language has changed
        if(LocalizationManager.CurrentLanguage != languageNames[languageIndex])
        {
            SetCurrentLanguage();
        }    
    }
    #endregion

    #region Methods

    //Sets the current language for the I2 Localization system to reference
    void SetCurrentLanguage()
    {
        LocalizationManager.CurrentLanguage = languageNames[languageIndex];
    }

    //This function is here because audio loading & playing was occuring before the Start function, which meant that the
    //AudioMixer was not accessing the correct parameters. As such, we should do it in the first frame to avoid oddness.
    private void SetVolume()
    {
        // With no mixLevels assigned, audioVolumeSet stays false and Update retries this every
        // frame.
        if (mixLevels != null)
        {
            //Set our audio levels
            mixLevels.SetMusicVolume(musicVolume);
            mixLevels.SetSFXVolume(sfxVolume, false);
            audioVolumeSet = true;
        }
    }

    //Set the current SFX volume to the value provided
    public void SetSFXVolume(float sfxVol)
    {
        if (mixLevels != null)
        {
            mixLevels.SetSFXVolume(sfxVol);
        }
    }

    //Set the current music volume to the value provided
    public void SetMusicVolume(float musicVol)
    {
        if(mixLevels != null)
        {
            mixLevels.SetMusicVolume(musicVol);
        }        
    }

    //Load the PlayerPrefs data file ("Registry" for Windows)
    private void LoadPrefs()
    {
        // The defaults are used when a key is absent, for example after a cleared version.
        musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.7f);
        sfxVolume = PlayerPrefs.GetFloat("sfxVolume", 0.7f);
        languageIndex = PlayerPrefs.GetInt("languageIndex", 0);
        femaleAvatar = PlayerPrefs.GetInt("femaleAvatar", 0) == 1;
        portraitMode = PlayerPrefs.GetInt("portraitMode", 0);
    }

    //Set a Variable of a specified name on the GameOptions script via reflection, and save the value
    //to the PlayerPrefs file for retrieval on game load
    public void SetVariableValue(string variableName, object value)
    {
        SetVariableValue(variableName, value, false);
    }

    //Set a property of a specified name on the GameOptions script via reflection, and in case of Get/Set
    //combination, save the value to the PlayerPrefs file for retrieval on game load
    public void SetVariableValue(string variableName, object value, bool isProperty)
    {
        // Writing a property runs its setter, so any saving depends on that setter, as genderIndex
        // does; nothing is saved here directly.
        if (isProperty)
        {
            System.Reflection.PropertyInfo property = GetType().GetProperty(variableName);
            property.SetValue(this, value, null);
        }
        else
        {
            // GetField and GetProperty only find public members, and a name that does not match
            // leaves the result null, so the SetValue call throws.
            System.Reflection.FieldInfo variable = GetType().GetField(variableName);
            variable.SetValue(this, value);

            // Save int or bool as PlayerPrefs
            if (value.GetType() == typeof(int))
            {
                PlayerPrefs.SetInt(variableName, (int)value);
            }
            else if (value.GetType() == typeof(float))
            {
                PlayerPrefs.SetFloat(variableName, (float)value);
            }
            else if (value.GetType() == typeof(bool))
            {
                // Bools are saved as 1 or 0 because PlayerPrefs has no bool type; LoadPrefs reads
                // femaleAvatar back the same way.
                int intValue = ((bool)value == true) ? 1 : 0;
                PlayerPrefs.SetInt(variableName, intValue);
            }
        }
    }
    #endregion
}
