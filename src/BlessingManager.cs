/*
 * Singleton that manages three consumable blessings kept as Store balances keyed by enum name. It
 * loads their prefabs and sounds on each game start and drops them on game end. It grants
 * blessings through free timed rolls or gem-paid rolls, and casts each one's in-game effect. Zeus
 * queues zombies and strikes them one at a time every 0.1 s, Poseidon washes light zombies away
 * and damages heavy ones and bosses, and Hades spawns a character. When Hades tokens run short, a
 * gem purchase can force a revive. Zeus and Poseidon draw on usageLimit, which Reset refills,
 * while Hades does not.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BW;

public class BlessingManager : MonoBehaviour {

    public static BlessingManager Instance { get; private set; }

    /// <summary>
    /// Copied into usageLimit by Reset; caps Zeus and Poseidon uses until the next Reset.
    /// </summary>
    public int maxBlessings;
    /// <summary>
    /// Wait between free rolls, in the units returned by DateTimeUtil.ToUnix on server time.
    /// </summary>
    public int regenDuration;
    /// <summary>
    /// Resource names passed to ResourceManager.LoadAsync in LoadAssets.
    /// </summary>
    public string zeusSequence;
    public string lightingBolt;

    public string poseidonSequence;
    public string wave;

    public string hadesCharacter;
    public string zombieDebrisPrefab;

    public string lightingBoltSound;
    public string zeusSound;
    public string waveSound;
    public string poseidonSound;
    public string sequenceSound;

    /// <summary>
    /// Rigidbody2D mass above which Poseidon hurts a zombie instead of washing it away.
    /// </summary>
    public float maxWeight;
    /// <summary>
    /// Fraction of MaxHealth dealt by Zeus to bosses and by Poseidon to bosses and heavy zombies:
    /// 0.2 on 1000 health deals 200.
    /// </summary>
    public float damageOnBoss;

    public int rollPrice;

    // Revive
    public int revivePrice;
    public string confirmGemDialog;
    /// <summary>
    /// Until this module is done, UseHades summons for free.
    /// </summary>
    public TutorialModule reviveModule;


    // Use to store current resource under use
    private GameObject _zeusSequence;
    private GameObject _lightingBolt;

    private GameObject _poseidonSequence;
    private GameObject _wave;

    private GameObject _hadesCharacter;
    private GameObject _zombieDebrisPrefab;

    private AudioClip _lightingBoltSound;
    private AudioClip _zeusSound;
    private AudioClip _waveSound;
    private AudioClip _poseidonSound;
    private AudioClip _sequenceSound;

    private GameObject _confirmGemDialog;

    /// <summary>
    /// Zeus strike queue, consumed from the front by Strike; while it is non-empty, UseZeus
    /// refuses.
    /// </summary>
    private List<Zombie> structZombies;
    /// <summary>
    /// Strikes in the current Zeus sequence, reported and zeroed when the queue empties.
    /// </summary>
    private int killCount;

    private PlayerBehavior _player;

    /// <summary>
    /// Only the first instance becomes Instance; a later one logs an error but stays alive with its
    /// own state.
    /// </summary>
    void Awake() {
        if (Instance == null) {
            Instance = this;
        } else {
            Debug.LogError("More than one instance of " + GetType());
        }

        structZombies = new List<Zombie>();
        killCount = 0;
    }

    /// <summary>
    /// Subscribes here and unsubscribes in OnDestroy, so assets are reloaded on every game start.
    /// </summary>
    void Start() {
        ApplicationController.Instance.onStartGameAsync += LoadAssets;
        ApplicationController.Instance.onEndGame += UnloadAssets;
    }
	
	void OnDestroy() {
        ApplicationController.Instance.onStartGameAsync -= LoadAssets;
        ApplicationController.Instance.onEndGame -= UnloadAssets;
	}

    /// <summary>
    /// Each yield waits for one load before starting the next, so a field stays null until its own
    /// callback runs.
    /// </summary>
    private IEnumerator LoadAssets() {
        yield return ResourceManager.LoadAsync<GameObject>(zeusSequence, (obj) => {
            _zeusSequence = obj;
        });

        yield return ResourceManager.LoadAsync<GameObject>(lightingBolt, (obj) => {
            _lightingBolt = obj;
        });

        // poseidon
        yield return ResourceManager.LoadAsync<GameObject>(poseidonSequence, (obj) => {
            _poseidonSequence = obj;
        });

        yield return ResourceManager.LoadAsync<GameObject>(wave, (obj) => {
            _wave = obj;
        });

        // hades
        yield return ResourceManager.LoadAsync<GameObject>(hadesCharacter, (obj) => {
            _hadesCharacter = obj;
        });

        yield return ResourceManager.LoadAsync<GameObject>(zombieDebrisPrefab, (obj) => {
            _zombieDebrisPrefab = obj;
        });

        // sound
        yield return ResourceManager.LoadAsync<AudioClip>(lightingBoltSound, (obj) => {
            _lightingBoltSound = obj;
        });

        yield return ResourceManager.LoadAsync<AudioClip>(zeusSound, (obj) => {
            _zeusSound = obj;
        });

        yield return ResourceManager.LoadAsync<AudioClip>(waveSound, (obj) => {
            _waveSound = obj;
        });

        yield return ResourceManager.LoadAsync<AudioClip>(poseidonSound, (obj) => {
            _poseidonSound = obj;
        });

        yield return ResourceManager.LoadAsync<AudioClip>(sequenceSound, (obj) => {
            _sequenceSound = obj;
        });

        // revive
        yield return ResourceManager.LoadAsync<GameObject>(confirmGemDialog, (obj) => {
            _confirmGemDialog = obj;
        });
    }

    void UnloadAssets() {
        _zeusSequence = null;
        _lightingBolt = null;

        _poseidonSequence = null;
        _wave = null;

        _hadesCharacter = null;
        _zombieDebrisPrefab = null;

        _lightingBoltSound = null;
        _zeusSound = null;
        _waveSound = null;
        _poseidonSound = null;
        _sequenceSound = null;

        _confirmGemDialog = null;
    }

    /// <summary>
    /// Returns the remaining wait before a free roll, or 0 once it has elapsed. With regenDuration
    /// 3600 and a last roll 1000 s ago, it returns 2600. A last roll later than server time gives a
    /// wait above regenDuration.
    /// </summary>
    public float GetDifference() {
        var time = ApplicationController.Instance.GetBackendService().ServerTime;
        var now = DateTimeUtil.ToUnix(time);
        var last = PlayerDataManager.Instance.blessingLastRoll;

        var difference = (float)(now - last);
        if (difference >= regenDuration)
            return 0;
        return regenDuration - difference;
    }

    #region Hades
    GameObject GenerateDebris(Vector3 pos)
    {
        // Random.Range with floats is inclusive, giving a z rotation between 180 and 360 degrees;
        // the debris is then pushed right at 5 units per second.
        var debris = _zombieDebrisPrefab.Spawn(pos, Quaternion.Euler(new Vector3(0f, 0f, Random.Range(180f, 360f))));
        debris.GetComponent<Rigidbody2D>().velocity = new Vector2(5f, 0f);
        return debris;
    }
    #endregion

    #region Shared
    IEnumerator WaitAndStrike() {
        yield return new WaitForSeconds(0.1f);
        Strike();
    }

    /// <summary>
    /// Pops one zombie per call and reschedules itself every 0.1 s until the queue is empty. With
    /// three queued zombies, strikes land 0.1, 0.2 and 0.3 s after WaitAndStrike starts. A null
    /// entry is skipped but the chain continues. A zombie already dead gets no damage but still
    /// gets the bolt, shake and kill count.
    /// </summary>
    void Strike() {
        if (structZombies.Count > 0) {
            Zombie zombie = structZombies[0];

            structZombies.RemoveAt(0);

            if (zombie != null) {
                if (!zombie.target.IsDead) {
                    if (zombie.characterType == CharacterType.Boss) {
                        zombie.animator.SetTrigger("scorched");
                        // A boss survives a strike and loses damageOnBoss of its MaxHealth; any
                        // other zombie is blackened and killed with the player credited.
                        zombie.target.Hurt(zombie.target.MaxHealth * damageOnBoss, zombie.GetPosition());
                    } else {
                        zombie.sprite.GetComponent<SpriteRenderer>().color = Color.black;
                        zombie.target.Dead(player);
                    }
                }

                Vector3 pos = zombie.transform.position;
                // Forces the bolt onto z 0 regardless of the zombie's depth.
                pos.z = 0;
                if (_lightingBolt) {
                    _lightingBolt.Spawn(pos);
                }
                
                if (_lightingBoltSound) {
                    _lightingBoltSound.PlayOneShot();
                }

                GameCamera.Instance.Shake(new Vector2(0, 0.5f), 0.5f);
                killCount++;
            }

            if (structZombies.Count > 0) {
                this.DoAfter(0.1f, Strike);
            } else {
                RecordMonitor.RecordBlessingKillCount(killCount);
                killCount = 0;
            }
        }
    }

    /// <summary>
    /// Bosses that are still alive take damageOnBoss damage. Zombies heavier than maxWeight take
    /// the same damage without a dead check. Every other zombie, boss or not, becomes debris and is
    /// recycled.
    /// </summary>
    IEnumerator WashOut()
    {
        yield return new WaitForSeconds(0.1f);

        List<GameObject> targets = new List<GameObject>();

        foreach (Zombie zomb in Zombie.zombies)
        {
            if (zomb.characterType == CharacterType.Boss)
            {
                if (!zomb.target.IsDead)
                    zomb.target.Hurt(zomb.target.MaxHealth * damageOnBoss, zomb.transform.position, GameController.Instance.player.GetComponent<DefaultBehavior>());
            }
            else
            if (zomb.motion.body.mass > maxWeight) {
                zomb.target.Hurt(zomb.target.MaxHealth * damageOnBoss, zomb.transform.position, GameController.Instance.player.GetComponent<DefaultBehavior>());
            }
            else
            {
                // debris
                GenerateDebris(zomb.transform.position);
                targets.Add(zomb.gameObject);
            }
        }
        // Recycling happens in a second pass after the foreach over Zombie.zombies has ended, so
        // the list is not changed mid-enumeration if recycling removes zombies from it.
        int i = 0;
        while (i < targets.Count)
        {
            GameObject target = targets[i];
            target.Recycle();
            
            i++;
        }
        
        if (_wave) {
            _wave.Spawn();
        }
        
        if (_waveSound) {
            _waveSound.PlayOneShot();
        }
        
    }

    /// <summary>
    /// Spawns at x 0 on the player's row; without a GameController nothing happens.
    /// </summary>
    void SummonHades()
    {
        if (GameController.Instance != null)
        {
            Vector3 pos = Vector3.zero;
            pos.y = GameController.Instance.player.transform.position.y; ;

            _hadesCharacter.Spawn(pos);

            WelleFen.RecordSpecialAction(BasicGame.playedStage, "action_special_hades", Zombie.zombies.Count);
        }
    }

    /// <summary>
    /// Integer Random.Range excludes max, so Roll(1, 4) yields 1 to 3 blessings and Roll(0, 4)
    /// yields 0 to 3. Each pick is one of BlessingType values 0 to 2 and is granted at once.
    /// </summary>
    private List<BlessingType> Roll(int min, int max)
    {
        int rng = Random.Range(min, max);

        List<BlessingType> result = new List<BlessingType>();

        for (int i = 0; i < rng; i++ )
        {
            BlessingType type = (BlessingType)Random.Range(0, 3);
            AddBlessing(type);
            result.Add(type);
        }

        return result;
    }
    #endregion

    #region Public
    public bool isAbleToRoll {
        get {
            return GetDifference() <= 0;
        }
    }

    /// <summary>
    /// Remaining Zeus and Poseidon uses; set only by Reset and lowered by UseBlessing.
    /// </summary>
    public SecureInt usageLimit { get; private set; }

    public void AddBlessing(BlessingType type)
    {
        Store.Give(type.ToString(), 1, true);
    }

    public int GetBlessing(BlessingType type)
    {
        return Store.GetBalance(type.ToString());
    }

    /// <summary>
    /// Charges rollPrice gems and reads buy.result right after Buy(). It returns 1 to 3 new
    /// blessings, or null when the purchase did not succeed.
    /// </summary>
    public List<BlessingType> PaidRoll()
    {
        var buy = new NonStoreRequest("currency_gem", rollPrice);
        buy.Buy();
        
        if (buy.result)
            return Roll(1, 4);
        
        return null;
    }

    /// <summary>
    /// Returns null while the timer runs. While the first_roll pref is 0, it returns all three
    /// types but only grants those with a zero balance. That path does not call DisableFreeRoll,
    /// and this method never sets the flag itself. Later rolls grant 0 to 3 and restart the timer.
    /// </summary>
    public List<BlessingType> FreeRoll()
    {
        if (isAbleToRoll)
        {
            List<BlessingType> result = null;

            // during first roll, it will bypass waiting app restriction
            if ((int)SecurePrefs.GetInt("first_roll", 0) == 0)
            {
                result = new List<BlessingType>();
                result.Add(BlessingType.blessing_hades);
                result.Add(BlessingType.blessing_poseidon);
                result.Add(BlessingType.blessing_zeus);

                if (hadesCount < 1)
                {
                    AddBlessing(BlessingType.blessing_hades);
                }
                if (poseidonCount < 1)
                {
                    AddBlessing(BlessingType.blessing_poseidon);
                }
                if (zeusCount < 1)
                {
                    AddBlessing(BlessingType.blessing_zeus);
                }
            }
            else
            {
                result = Roll(0, 4);
                DisableFreeRoll();
            }

            return result;
        }
        
        return null;
    }

    public void DisableFreeRoll()
    {
        // Stamping server time as the last roll restarts GetDifference's countdown from
        // regenDuration.
        PlayerDataManager.Instance.blessingLastRoll = (long)DateTimeUtil.ToUnix(ApplicationController.Instance.GetBackendService().ServerTime);
        UIController.Instance.CheckAvailableSpin();
    }

    /// <summary>
    /// Fails without taking anything when the balance is below amount. Hades ignores usageLimit.
    /// Other types need usageLimit above 0 and lower it by one whatever amount is.
    /// </summary>
    bool UseBlessing(BlessingType type, int amount = 1)
    {
        if (GetBlessing(type) >= amount)
        {
            if (type == BlessingType.blessing_hades)
            {
                Store.Take(type.ToString(), amount);
                RecordMonitor.RecordBlessing(type);
                return true;
            }
            else
            {
                if ((int)usageLimit > 0)
                {
                    Store.Take(type.ToString(), amount);
                    usageLimit--;
                    RecordMonitor.RecordBlessing(type);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Does not spend a token; UseZeus does that first. The first live zombie is always queued, and
    /// each later live one is queued with a 75% chance. Pausing is blocked for 0.1 s while the
    /// sequence starts.
    /// </summary>
    public void CastZeus(string source = null)
    {
        foreach (Zombie zomb in Zombie.zombies)
        {
            if (!zomb.target.IsDead)
            {
                if (structZombies.Count == 0 || Random.value < 0.75f)
                    structZombies.Add(zomb);
            }
        }
        
        GameController.Instance.isPausable = false;

        if (_sequenceSound) {
            _sequenceSound.PlayOneShot();
        }
        
        if (_zeusSound) {
            _zeusSound.PlayOneShot();
        }
        
        if (_zeusSequence) {
            UIController.Instance.Show(_zeusSequence);
        }

        this.DoAfter(0.1f, () => {
            GameController.Instance.isPausable = true;
        });

        WelleFen.RecordSpecialAction(BasicGame.playedStage, "action_special_zeus", structZombies.Count, source);
        StartCoroutine(WaitAndStrike());
    }

    public bool UseZeus()
    {
        // Casting is refused unless a game is running, pausable and has a player.
        if (GameController.Instance == null || 
            !GameController.Instance.isPausable ||
            GameController.Instance.state != GameController.State.Ongoing ||
            GameController.Instance.player == null)
            return false;
        
        var player = GameController.Instance.player.GetComponent<PlayerBehavior>();
        if (player.target.IsDead) return false;
        // Blocks a new cast while a previous strike chain is still running.
        if (structZombies.Count > 0) return false;

        if (UseBlessing(BlessingType.blessing_zeus)) {
            CastZeus();
            return true;
        }
        
        return false;
    }

    public void CastPoseidon(string source = null)
    {
        GameController.Instance.isPausable = false;

        if (_sequenceSound) {
            _sequenceSound.PlayOneShot();
        }

        if (_poseidonSound) {
            _poseidonSound.PlayOneShot();
        }
        
        if (_poseidonSequence) {
            UIController.Instance.Show(_poseidonSequence);
        }
        
        this.DoAfter(0.1f, () => {
            GameController.Instance.isPausable = true;
        });

        WelleFen.RecordSpecialAction(BasicGame.playedStage, "action_special_poseidon", Zombie.zombies.Count, source);
        StartCoroutine(WashOut());
    }

    /// <summary>
    /// Unlike UseZeus, there is no check for a cast already in progress.
    /// </summary>
    public bool UsePoseidon()
    {
        if (GameController.Instance == null || 
            !GameController.Instance.isPausable ||
            GameController.Instance.state != GameController.State.Ongoing ||
            GameController.Instance.player == null)
            return false;

        var player = GameController.Instance.player.GetComponent<PlayerBehavior>();
        if (player.target.IsDead) return false;

        if (UseBlessing(BlessingType.blessing_poseidon)) {
            CastPoseidon();
            return true;
        }

        return false;
    }

    public bool FreeHades()
    {
        SummonHades();
        return true;
    }

    /// <summary>
    /// Fetched lazily and cached; Unity's null check on a destroyed component triggers a fresh
    /// lookup.
    /// </summary>
    private PlayerBehavior player {
        get {
            if (_player == null) {
                var obj = GameController.Instance.player;
                _player = obj.GetComponent<PlayerBehavior>();
            }
            return _player;
        }
    }

    public bool UseHades(int counter = 0)
    {
        if (!reviveModule.IsDone)
            return FreeHades();
        
        // Cost doubles with each use of counter: 0 costs 1 token, 1 costs 2, 3 costs 8.
        int price = (int)Mathf.Pow(2, counter);

        if (UseBlessing(BlessingType.blessing_hades, price)) {
            SummonHades();
            return true;
        }
        else {
            // Time is frozen while the dialog is open and resumed by either callback.
            Time.timeScale = 0f;

            int stock = GetBlessing(BlessingType.blessing_hades);
            int fin = price - stock;
            // Only the shortfall is priced: a price of 4 with 1 in stock gives 3 missing tokens,
            // and at revivePrice 10 that costs 30 gems.
            int money = revivePrice * fin;

            System.Action okCallback = ForceUseHades;
            System.Action cancelCallback = JustContinue;
            
            UIController.Instance.Show(_confirmGemDialog, new object[] {
                Localization.Get("dialog.title.NotEnoughHades"),
                Localization.Get("dialog.message.BuyTokenWithGem"),
                fin.ToString("#,0"),
                money.ToString("#,0"),
                okCallback,
                cancelCallback
            });
        }

        return false;
    }

    void JustContinue() {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Recomputes the price from the game's reviveCounter rather than the counter UseHades
    /// received. It does nothing unless the game is a RevivableGame.
    /// </summary>
    void ForceUseHades()
    {
        if(GameController.Instance != null && GameController.Instance is RevivableGame)
        {
            float counter = Mathf.Pow(2, (int)((RevivableGame)GameController.Instance).reviveCounter);
            int stock = GetBlessing(BlessingType.blessing_hades);
            float fin = counter - stock;
            float price = revivePrice * fin;
            
            var completion = new System.Action(() => {
                // On a successful gem purchase, the remaining stock is taken; a stock of 0 passes
                // UseBlessing's check and takes nothing.
                UseBlessing(BlessingType.blessing_hades, stock);
                Time.timeScale = 1f;
                SummonHades(); // Summon Hades to save player

                // force revive
                ((RevivableGame)GameController.Instance).ForceRevive();

                // record gem spending
                Coroutiner.WaitAndDo(0.5f, () => {
                    WelleFen.RecordGemSpend("spend_type_revive", (int)price, Store.gem);
                });
            });
            
            var cancel = new System.Action(() => {
                Time.timeScale = 1f;
            });
            
            var req = new NonStoreRequest("currency_gem", (int)price, completion, cancel);
            req.Buy();
        }
    }

    #endregion

    #region Blessing Monitoring
    /// <summary>
    /// Must run before Zeus or Poseidon can be used, since it sets usageLimit.
    /// </summary>
    public void Reset() {
        usageLimit = (SecureInt)maxBlessings;
    }
    
    public int zeusCount {
        get { 
            return GetBlessing(BlessingType.blessing_zeus);
        }
    }
    
    public int poseidonCount {
        get { 
            return GetBlessing(BlessingType.blessing_poseidon);
        }
    }
    
    public int hadesCount {
        get { 
            return GetBlessing(BlessingType.blessing_hades);
        }
    }
    #endregion
}
