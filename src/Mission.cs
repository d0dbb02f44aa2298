/*
 * Describes a playable mission: its settings, which airplanes may fly it, its localized texts and
 * the kill and target counts that decide success. StartMission runs Setup, after timeToStart
 * seconds if that is positive. Setup counts the scene's tagged enemies, gathers mission targets
 * and starts a coroutine that spawns each enemy container's prefabs at spawnInterval steps.
 * EnemyKilled and TargetDestroyed advance the kill count and complete the mission through
 * GameController once every counted enemy is killed or every target is removed, unless
 * waitForEventToEnd is set. Localized text is loaded on first use into a table keyed by tag and
 * then language.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AirplaneRequisites
{
    public bool hasRequirements;
    public int[] idsRequisites;
    public bool requireCarrier;
    public bool requireAirport;

    /// <summary>
    /// Passes when requirements are off; otherwise the landing type must match the carrier or
    /// airport flag, and then the id must be listed or the list must be empty.
    /// </summary>
    public bool HasRequisites(Airplane airp)
    {
        if (!hasRequirements) return true;

        // The two flags filter carrierLanding in opposite directions, so setting both rejects
        // every airplane.
        if (requireCarrier && !airp.carrierLanding)
            return false;

        if (requireAirport && airp.carrierLanding)
            return false;

        int id = airp.id;
        for (int i=0;i<idsRequisites.Length;i++)
        {
            if (idsRequisites[i] == id)
                return true;
        }

        if (idsRequisites == null || idsRequisites.Length == 0)
        {
            return true;
        }

        return false;
    }
}

public class Mission : MonoBehaviour
{
    public MissionType type;
    public Difficult difficult;
    public List<Objective> objectives;
    public List<DamageReceiver> targets;
    public List<EnemyContainer> enemies;
    public bool requisitIsLastID;
    public List<int> prerequisite;
    public AirplaneRequisites airpRequisites;
    public float topTime;
    public float spawnInterval;
    public int missionID;

    public TextAsset localizedStrings;

    public L8nTextAsset textAsset;

    public bool isNumeredName;

    public int numeredName;

    public string l8ntag_name; //Optional (used when isNumeredName is true)

    public string missionName;

	public string achievementID;

    public string achievementIDiOS;

    protected string missionNameInEnglish;

    public string description;
	public string scene;
    public string typeText;
    public string l8nTagCampaignName;

    public int reward;
    public int coinsPrice;
    public int restoreCost = 2;
    public int skipCost = 4;
    public int rentalDuration;
    public float timeToStart;
    public int timeLimitSec;
    public string IAP_Store_ID; // ID da store GOOGLE para desbloquear a missão - opcional
    public bool costCoins = false; // Se Irá custar pacotes, ou virá com os pacotes

    public bool waitForEventToEnd; //Não termina a missão quando mata todos os inimigos, força o EndMission por você
    public bool msgOnEnd;
    public bool msgOnFailed;
    public bool ignoreCompass;
    public bool extraMission; // somente para exibir descrição diferente
    public bool newMission; // Aparece com tag NEW na tela de missao
    public AvtMessage successMessage;
    public AvtMessage failedMessage;

    public BriefingMessage[] briefingMessages;

    public Texture briefingSlides;

    public Material thumbnail;

    public float totalEnemies;

	protected float enemiesKilled;

    /// <summary>
    /// When requisitIsLastID is set and the list is empty, the previous mission is required; for
    /// example, mission 7 requires mission 6. The new list replaces the field, so later reads
    /// return it directly.
    /// </summary>
    public List<int> PreRequisite
    {
        get {
            if (requisitIsLastID == true && prerequisite.Count == 0)
            {
                prerequisite = new List<int>();
                prerequisite.Add(missionID - 1);
                return prerequisite;
            }
            return prerequisite;
        }
    }

	public string AchievementID {
		get {
			return achievementID;
		}
	}

    /// <summary>
    /// Maps the mission type to a global localized label; types without a case give an empty
    /// string. This is separate from the typeText field.
    /// </summary>
    public string TypeText
    {
        get {

            switch(type)
            {
                case MissionType.DEFEND:                
                    return Localization.GlobalStr("MAP_DEFENSE");
                case MissionType.DESTROY:                    
                    return Localization.GlobalStr("MAP_ATTACK");
                case MissionType.FREEFLIGHT:
                    return Localization.GlobalStr("MAP_FREEFLIGHT");
                case MissionType.SURVIVAL:
                    return Localization.GlobalStr("MAP_SURVIVAL");
                case MissionType.LANDING:
                    return Localization.GlobalStr("MAP_LANDING");
                default:
                    return string.Empty;
            }
        }
    }

    public string CampaignName {
        get {
            if (string.IsNullOrEmpty(l8nTagCampaignName))
            {
                // Returns a single space rather than an empty string when no campaign tag is set.
                return " ";
            }
            return Localization.GlobalStr( l8nTagCampaignName);
        }
    }

    /// <summary>
    /// Formatted as kills over total, for example "3/10".
    /// </summary>
    public string KillsBalance
    {
        get { return enemiesKilled + "/" + totalEnemies; }
    }

    public string KillsBalanceSpaced
    {
        get { return enemiesKilled + " / " + totalEnemies; }
    }

    public float KillsProp
    {
        get
        {
            // Returning zero when the total is zero avoids a division by zero; for example, 3
            // kills of 12 gives 0.25.
            if (enemiesKilled == 0 || totalEnemies == 0)
                return 0.0F;

            float prop = enemiesKilled / totalEnemies;
            return prop;
        }
    }

    /// <summary>
    /// Success and failure messages are registered only under the same flags that SuccessMessage
    /// and FailedMessage check before playing them.
    /// </summary>
    void Start () {
        if(msgOnEnd)
            AvatarPlayback.Instance.CreateMessage(successMessage);
        if(msgOnFailed)
            AvatarPlayback.Instance.CreateMessage(failedMessage);
    }

	/// <summary>
	/// Tag, then language code, to text; null until LocalizeStrings fills it, which GetLocalizedMsg
	/// and GetMissionNameInEnglish treat as not loaded yet.
	/// </summary>
	Dictionary<string, Dictionary<string, string>> texts;

    /*Aqui você pode escolher a partir da localization onde irá procurar as tags e onde irá procurar os idiomas*/
    public void LocalizeStrings () {
		// The parsed text asset takes precedence, and the CSV asset is read only when that gives
		// null. If both are missing, texts stays null and nothing below runs.
		texts = textAsset.GetParsedTexts ();
		if (texts == null && localizedStrings == null)
        {
            Debug.Log("Localized Strings file not found.");
            return;
        } else if (texts == null)
        {
            texts = CSVReader.ReadAndParse(localizedStrings);
        }

        string lang = StateKeeper.Instance.lang;

        //Checks if MISSION NAME is Numered and exports correct name
        if ( isNumeredName ){
            // A numbered name's text is a format string that receives numeredName, so a text
            // "Mission {0}" with numeredName 5 gives "Mission 5". Tags missing from this mission's
            // table are looked up in the global localization.
            string tag = string.IsNullOrEmpty(l8ntag_name) ? "M_NAMEN" : l8ntag_name;

            string missionNaml8n = "[!] Mission: ";
            string missionNaml8nEN = missionNaml8n;
            if (texts.ContainsKey(tag) == true)
            {
                missionNaml8n = texts[tag][lang];
                missionNaml8nEN = texts[tag]["en-US"];
            }
            else
            {
                missionNaml8n = Localization.GlobalStr(tag);
                missionNaml8nEN = Localization.GlobalStr(tag, "en-US");
            }

            missionName = string.Format ( missionNaml8n, numeredName );
            missionNameInEnglish = string.Format ( missionNaml8nEN, numeredName );
		}
        else //Export Normal Name 
        {
            string tag = string.IsNullOrEmpty(l8ntag_name) ? "M_NAME" : l8ntag_name;

            // Plain names are read straight from the table, so the tag must exist with both the
            // current language and en-US.
            missionName = texts [tag] [lang];
            
            missionNameInEnglish = texts [tag]["en-US"];
		}
		//Export Briefing Messages
		for ( int i = 0; i < briefingMessages.Length; i++ ) {
            // The briefing tag defaults to M_BF plus the 1-based index, so the third message uses
            // "M_BF3". A missing tag or language leaves msg unchanged and only logs.
            string tag = string.IsNullOrEmpty(briefingMessages[i].l8nTag) ? "M_BF" + (i+1) : briefingMessages[i].l8nTag;

            if (texts.ContainsKey(tag) == true && texts[tag].ContainsKey(lang) == true)
            {
                briefingMessages [i].msg = texts [tag] [ lang ];
            }
            else
            {
                Debug.Log("Dont Contains Key: " + tag + " or dont contains Lang: " + lang);
            }
		}
		//Export failed and success messages
		if ( msgOnEnd )
			successMessage.msg = texts [ successMessage.tag ] [ lang ];
		// As with the success text, the failure text is looked up only when its flag is set, and
		// its tag and language must exist in the table.
		if ( msgOnFailed )
			failedMessage.msg = texts [ failedMessage.tag ] [ lang ];

    }

	public string GetLocalizedMsg ( string key ) {

		// Loads on first use. If loading fails, texts stays null, so each call retries
		// LocalizeStrings and returns the placeholder.
		if ( texts == null )
			LocalizeStrings ();
        
        string lang = StateKeeper.Instance.lang;

        
		// Returns a placeholder instead of throwing when the key or language is absent.
		if ( texts != null && texts.ContainsKey ( key ) && texts[key].ContainsKey (lang) ) {

			return texts [key] [ lang];

        }
        else
        {
            return "[String not found]";
        }
	}

    public string GetMissionNameInEnglish ()
    {
        if (texts == null)
            LocalizeStrings();

        // Set only by LocalizeStrings, so it stays null if loading found no strings.
        return missionNameInEnglish;
    }

    public bool CheckAirplanePassRequisites(Airplane p)
    {
        return airpRequisites.HasRequisites(p);
    }

    public void StartMission ()
    {
        // Coroutines are started by name so they can be stopped by name, as DestroyEnemies does
        // with InstantiateEnemies.
        if(timeToStart > 0)
        {
            StartCoroutine ("WaitToStart");
        }else
        {
            Setup ();
        }
    }

    protected virtual void Setup () {
        // Adds to totalEnemies rather than replacing it, so counts from EnemyInstatiated are kept.
        // A DamageReceiver marked as a target is taken first, else a marked MissionTarget;
        // MissionTarget can go into this list, so it is a DamageReceiver type. Contains checks
        // keep targets set in the inspector from being added twice.
        GameObject[] targetsGO = GameObject.FindGameObjectsWithTag ("Enemy");
        totalEnemies += targetsGO.Length;
        for(int i = 0; i < targetsGO.Length; i++)
        {
            DamageReceiver dmgRcv = targetsGO[i].GetComponent<DamageReceiver>();
            if(dmgRcv != null && dmgRcv.isMissionTarget && !targets.Contains(dmgRcv))
                targets.Add ( dmgRcv );
            else {
                MissionTarget missionTgt = targetsGO[i].GetComponent<MissionTarget>();
                if(missionTgt != null && missionTgt.isMissionTarget && !targets.Contains(missionTgt))
                    targets.Add(missionTgt);
            }
        }
        
        StartCoroutine ( "InstantiateEnemies" );
    }

    IEnumerator WaitToStart ()
    {
        yield return new WaitForSeconds(timeToStart);

        Setup ();
    }

    IEnumerator InstantiateEnemies () {
        // Containers run in list order and containers that are not ready are skipped. Each prefab
        // slot waits spawnInterval before spawning, so 3 prefabs at interval 2 take 6 seconds.
        // Every spawn raises totalEnemies, and spawned objects need a DamageReceiver.
        foreach ( EnemyContainer enmCt in enemies ) {
			if(enmCt.IsReady)
            for ( int i = 0; i < enmCt.prefabs.Length; i++ ) {
                yield return new WaitForSeconds ( spawnInterval );
                GameObject go = enmCt.Spawn ();
                DamageReceiver dr = go.GetComponent<DamageReceiver> ();
				if ( dr.isMissionTarget )
					targets.Add ( dr );
				totalEnemies++;
			}
		}
	}

	public void EnemyInstatiated () {
		totalEnemies++;
	}

	public void EnemyActivated ( GameObject enemy ) {
	}

	/// <summary>
	/// Completes once kills reach the total; with 10 enemies counted, the tenth kill ends the
	/// mission. With waitForEventToEnd the count still rises, but ending is left to another caller.
	/// </summary>
	public void EnemyKilled () {
		enemiesKilled ++;
		if ( waitForEventToEnd )
			return;
		if ( enemiesKilled >= totalEnemies ) {
			SuccessMessage ();
			GameController.Instance.MissionCompleted ();
		}
	}

    /// <summary>
    /// Counts as a kill too, but success here depends only on the targets list becoming empty, not
    /// on totalEnemies.
    /// </summary>
    public virtual void TargetDestroyed ( DamageReceiver tgt ) {
        enemiesKilled ++;
		targets.Remove ( tgt );
		if ( waitForEventToEnd )
			return;
		if ( targets.Count == 0 ) {
			SuccessMessage ();
			GameController.Instance.MissionCompleted ();
		}
	}

	public void SuccessMessage () {
		if ( msgOnEnd )
			AvatarPlayback.Instance.Play ( successMessage );
	}

	public void FailedMessage () {
		if ( msgOnFailed )
			AvatarPlayback.Instance.Play ( failedMessage );
	}

	/// <summary>
	/// Fails only when the player's current mission is not already marked successful.
	/// </summary>
	public void TimeOut () {
		if ( !Player.Instance.currentMission.success )
			GameController.Instance.MissionInstantFailed ();
	}

	/// <summary>
	/// Spawning stops first so no new targets appear during cleanup; only target objects are
	/// destroyed, and null entries are skipped.
	/// </summary>
	public void DestroyEnemies () {
		StopCoroutine("InstantiateEnemies");
		for ( int i = 0; i < targets.Count; i++ )
			if ( targets [i] != null )
				Destroy ( targets [i].gameObject );
	}

    /// <summary>
    /// Maps the difficulty to a global localized label, or an empty string for values without a
    /// case.
    /// </summary>
    public string GetDifficult()
    {
        switch(difficult)
        {
            case Difficult.EASY:
                return Localization.GlobalStr("MAP_DIFF_EASY");
            case Difficult.MEDIUM:
                return Localization.GlobalStr("MAP_DIFF_MED");
            case Difficult.HARD:
                return Localization.GlobalStr("MAP_DIFF_HARD");
            case Difficult.EXTREME:
                return Localization.GlobalStr("MAP_DIFF_EXTREME");
            default:
                return string.Empty;
        }
    }
}

[System.Serializable]
public class BriefingMessage
{
    /// <summary>
    /// Sets the default tiling to 0.5 on both axes; textureOffset keeps its zero default.
    /// </summary>
    public BriefingMessage()
    {
        textureTiling = new Vector2(0.5F, 0.5F);
    }

    public string l8nTag;
    public string msg;
    public Vector2 textureOffset;
    public Vector2 textureTiling;
}
