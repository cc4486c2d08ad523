/*
 * Runs one level of the driving game: it sends touch, button and tilt input to whichever of three
 * vehicle controllers is active, counts down the level clock, and switches a set of UI panels so
 * that at most one is shown at a time. Play starts when the objective panel is dismissed, which
 * loads the level length and starts CheckTimer once a second. A run ends when time runs out or
 * through LevelFail or GameComplete; each path either offers a rewarded-video revive or saves cash
 * and best time in PlayerPrefs. It then plays a frame animation that leads into a tick-by-tick
 * tally of checkpoints and cash. The fields isbonus, checkPoint and levelTimer are shared by these
 * steps, so the end flow reads whatever they hold when it runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;

public class GameManager : MonoBehaviour
{
    public controlHub bicycleControl;
    /// <summary>
    /// Rigidbody of the bicycle; its speed gates reverseToggle, and it stands for the bicycle in
    /// getPlayer and vehiclesAudio.
    /// </summary>
    public Rigidbody b_rig;
    //--------- bike----------
    public BikeControl bike_control;
    /// <summary>
    /// Car controller set through getCarsController; its steer, throttle and handbrake inputs are
    /// written each frame in Update or by the car UI callbacks.
    /// </summary>
    public VehicleController vc;
    //---------------------------

    public GameObject[] UiPanels;
    /// <summary>
    /// Input control panels indexed by vehicle type; activatingVehicleInputPanel shows only the one
    /// matching ModeSelection.vehicleType.
    /// </summary>
    public GameObject[] vehicleTypePanel;

    /// <summary>
    /// Wheel picked from allSteerings by vehicle type in setSteeringWheel; Update reads it every
    /// frame while steering mode 0 is saved.
    /// </summary>
    [SerializeField] private SteeringWheel currentSteering;
    public SteeringWheel[] allSteerings;

    /// <summary>
    /// Per-vehicle control sets indexed by steering mode (0, 1, 2, as saved by the Steering,
    /// Buttons and Tilt events); activatingSteeringControls shows the one for the saved mode.
    /// </summary>
    public GameObject[] carSteerings;
    public GameObject[] bikeSteerings;
    public GameObject[] bicyclesSteerings;

    /// <summary>
    /// Button sprites indexed by steering mode; selectingSteeringInput gives the pressed sprite to
    /// the chosen mode and the normal sprite to the other two, so all three arrays need at least
    /// three entries.
    /// </summary>
    public Sprite[] steeringPressed;
    public Sprite[] steeringNormal;
    public Button[] btnSteerings;

    /// <summary>
    /// Seconds left in the run; CheckTimer lowers it by one per tick, and the end screens show
    /// totalLevelTimer minus this as the elapsed time.
    /// </summary>
    public float levelTimer;
    /// <summary>
    /// Level length in seconds indexed by LevelSelection.level_num; a time-up revive adds 120 to
    /// the entry.
    /// </summary>
    public float[] totalLevelTimer;

    /// <summary>
    /// Objective text per level for each vehicle type, indexed by level number in setObjectives.
    /// </summary>
    public string[] carObjectives;
    public string[] bikeObjectives;
    public string[] bicycleObjectives;
    public Text objectiveText;

    public Text txtTimer;
    public Text txtCash;
    public Text txtCheckPoint;

    public GameObject levelOverCollider;

    public AudioSource music_source;
    public Slider music_slider;
    public AudioSource sound_source;
    public Slider sound_slider;

    public AudioClip gameComplete_audio;
    public AudioClip gameFail_audio;
    public AudioClip cashCalculation_aduio;
    public AudioClip stamp_audio;
    public AudioClip getCheckPoint;

    //------Complete game text-------------
    public Text lvlCompTimer;
    /// <summary>
    /// Result labels on the complete screen; the Fail and Failt groups below hold the same labels
    /// for two other end screens, and every tally step writes one value to all three sets.
    /// </summary>
    public Text totalReward;
    public Text lvlcheckPoints;
    public Text lvlcheckPointsCash;
    public Text lvlBonusCash;
    //------ game fail text-----------------
    public Text lvlFailTimer;
    public Text totalRewardFail;
    public Text lvlcheckPointsFail;
    public Text lvlcheckPointsCashFail;
    public Text lvlBonusCashFail;
    //----------------
    public Text lvlFailTimert;
    public Text totalRewardFailt;
    public Text lvlcheckPointsFailt;
    public Text lvlcheckPointsCashFailt;
    public Text lvlBonusCashFailt;

    /// <summary>
    /// Checkpoints reached, set through setCheckPoints; each is worth 50 cash.
    /// </summary>
    public int checkPoint;
    /// <summary>
    /// Tally counters that rise one step per tick until they reach checkPoint and checkPoint × 50.
    /// </summary>
    public int tempCheckPoint;
    public int totalCcheckPointCash;
    /// <summary>
    /// Bonus shown on the result screen, set to 1000 by bonusCash.
    /// </summary>
    public float tempBonus;

    /// <summary>
    /// Set true in GameComplete and never cleared in this class; when true, the 1000 bonus is saved
    /// and shown, and RateUs and Unlike lead to the complete screen instead of the time-up one.
    /// </summary>
    bool isbonus;
    //---------------------
    public Image congo;
    public Sprite[] congratulation;
    //----------------------
    public Image blntTimeUp;
    public Image blntLevelFail;
    public Sprite[] blnt;
    //-------------------
    public Image crown;
    public GameObject crown2;

    /// <summary>
    /// Next frame indexes for CongratulationTextEffect and BetterLuck.
    /// </summary>
    int tempCongo;
    int tempBetter;

    /// <summary>
    /// Half-width, in world units, of the box around crown2 that placeCrown waits for the crown to
    /// enter.
    /// </summary>
    float crownTolerance = 2;

    /// <summary>
    /// Stores the bike controller that the bike callbacks and tilt or wheel steering write to.
    /// </summary>
    public void getBikeControl(BikeControl val)
    {
        bike_control = val; 
    }

    public void getCarsController(VehicleController val)
    {
       
        vc = val;
    }

    /// <summary>
    /// Runs once a second through InvokeRepeating, started by OKObjective or giveReward; each tick
    /// either ends the run or counts the clock down.
    /// </summary>
    void CheckTimer()
    {

        // The check comes before the decrement, so the tick that brings the clock to 0 still shows
        // 00:00 and the end flow runs on the following tick.
        if (levelTimer <= 0)
        {
            // Stops the repeat so the end flow below runs only once.
            CancelInvoke("CheckTimer");
            if (PluginsInitialization.isPluginInitialized)
            {
                // With a revive video ready, panel 7 is shown and no rewards are saved yet;
                // giveReward or the CrossTimeUp event continues from there.
                if (ConsoliAds.Instance.IsRewardedVideoAvailable((int)RewardedInterstialType.Revive)) 
                {
                    activatingPanels(7);
                }
                else 
                {
                	// Levels 2 and 6 show panel 6 here and record no cash or time.
                	if (LevelSelection.level_num == 2 || LevelSelection.level_num == 6){
                		activatingPanels(6);
                	} else {
                		// Time-up screen: rewards are saved without the bonus unless the level was
                		// completed, the BetterLuck frames start (which later start the tally),
                		// and another revive video is preloaded.
                		activatingPanels(4);
	                    setGameEndPrefs();
	                    InvokeRepeating("BetterLuck", 0, 0.2f);
	                    ConsoliAds.Instance.LoadRewarded((int)RewardedInterstialType.Revive);
                	}
                    
                }
            }
            else 
            {
            	// Without the plugin the outcome is the same, minus the revive offer.
            	if (LevelSelection.level_num == 2 || LevelSelection.level_num == 6){
                		activatingPanels(6);
                	} else {
                		activatingPanels(4);
	                    setGameEndPrefs();
	                    InvokeRepeating("BetterLuck", 0, 0.2f);
	                    ConsoliAds.Instance.LoadRewarded((int)RewardedInterstialType.Revive);
                	}
            }
            
        }
        else
        {
            // Example: levelTimer 125 becomes 124; minutes Floor(124/60) = 2 gives "02", seconds
            // 124 % 60 = 4 gives "04", so the label reads 02:04.
            levelTimer -= 1;
            string minutes = Mathf.Floor(levelTimer / 60).ToString("00");
            string seconds = (levelTimer % 60).ToString("00");
            txtTimer.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        }

    }
    /// <summary>
    /// Called by the LevelFail trigger when the player enters it; the clock stops before the revive
    /// offer or the end of the run.
    /// </summary>
    public void LevelFail()
    {
        CancelInvoke("CheckTimer");
        sound_source.PlayOneShot(gameFail_audio);

        if (PluginsInitialization.isPluginInitialized)
        {
            // Panel 8 offers a revive video; the clock stays stopped until giveReward restarts it
            // or CrossRevive ends the run.
            if (ConsoliAds.Instance.IsRewardedVideoAvailable((int)RewardedInterstialType.Revive))
            {
                activatingPanels(8);
            }
            else { 
                // With no video, panel 3 is shown, rewards are saved, and the BetterLuck frames
                // start, leading into the tally.
                activatingPanels(3);
                setGameEndPrefs();
                InvokeRepeating("BetterLuck", 0, 0.2f);
            }
        }
        else
        {
            activatingPanels(3);
            setGameEndPrefs();
            InvokeRepeating("BetterLuck", 0, 0.2f);
        }
    }

    void Awake()
    {
        // Saved volumes are applied first; Start later sets them again from the sliders through
        // the slider change methods.
        music_source.volume = PlayerPrefs.GetFloat("MusicVolume");
        sound_source.volume = PlayerPrefs.GetFloat("SoundVolume");
        PlayerPrefs.SetInt("FirsCycle", 1);

        // Picks the wheel here so it is set before Update first reads it.
        setSteeringWheel(ModeSelection.vehicleType);
    }
    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            // Preloads a revive video so that one may be ready when the run ends.
            ConsoliAds.Instance.LoadRewarded((int)RewardedInterstialType.Revive);
        }

        // The ad event is static, so the handler is removed in OnDisable to keep a disabled or
        // destroyed manager from being called.
        ConsoliAds.onRewardedVideoAdCompletedEvent += giveReward;
    }
    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= giveReward;
    }
    void Start()
    {
        // Shows the saved cash total; setGameEndPrefs adds to the same key.
        txtCash.text = PlayerPrefs.GetFloat("Cash").ToString();

        // Needs an object tagged BicycleInputManager in the scene even for car and bike runs;
        // otherwise GetComponent is called on null and throws.
        bicycleControl = GameObject.FindWithTag("BicycleInputManager").GetComponent<controlHub>();

        setObjectives(ModeSelection.vehicleType, LevelSelection.level_num);

        // Opens on panel 10 with the objective; the clock waits for the OKObjective event.
        activatingPanels(10);

        // Highlights the button for the saved steering mode.
        selectingSteeringInput(PlayerPrefs.GetInt("SteeringInputValue"));

        levelOverCollider.SetActive(true);

        // The crown and its animator stay off until CongratulationTextEffect has shown all its
        // frames.
        crown.gameObject.SetActive(false);
        crown.transform.parent.GetComponent<Animator>().enabled = false;


        // Pushes the slider values into the audio sources, PlayerPrefs and vehicle audio.
        soundSliderChangeValue();
        musicSliderChangeValue();

    }

    // Update is called once per frame
    void Update()
    {

        // Tilt mode: each frame, the device's x acceleration becomes the steer value of the active
        // vehicle.
        if (PlayerPrefs.GetInt("SteeringInputValue") == 2)
        {
            if (ModeSelection.vehicleType == (int)VehicleType.Car)
            {
                this.vc.steerInput = Input.acceleration.x;
            }
            else if (ModeSelection.vehicleType == (int)VehicleType.Bike)
            {
                this.bike_control.steerAmount = Input.acceleration.x;
            }
            else if (ModeSelection.vehicleType == (int)VehicleType.Bicycle)
            {
                this.bicycleControl.Horizontal = Input.acceleration.x;
            }

        }
        else if (PlayerPrefs.GetInt("SteeringInputValue") == 0)
        {
            // Wheel mode copies the wheel's clamped value each frame; in button mode (1) nothing
            // is written here and the UI callbacks below set steering.
            if (ModeSelection.vehicleType == (int)VehicleType.Car)
            {
                this.vc.steerInput = currentSteering.GetClampedValue();
            }
            else if (ModeSelection.vehicleType == (int)VehicleType.Bike)
            {
                this.bike_control.steerAmount = currentSteering.GetClampedValue();
            }
            else if (ModeSelection.vehicleType == (int)VehicleType.Bicycle)
            {
                this.bicycleControl.Horizontal = currentSteering.GetClampedValue();
            }

        }
    }

    /// <summary>
    /// Bicycle callbacks from UI controls write straight into the bicycle input hub.
    /// </summary>
    public void VerticalInput(float val)
    {
        bicycleControl.Vertical = val;
    }

    public void BrkaeInput(bool val)
    {
        // Braking also zeroes forward input, so throttle and brake are not applied together.
        bicycleControl.rearBrakeOn = val;
        bicycleControl.Vertical = 0;
    }

    public void reverseToggle()
    {
        // Reverse is only switched on while nearly stopped (speed at most 0.1); nothing here
        // switches it off.
        if (b_rig.velocity.magnitude <= 0.1f)
        {
            bicycleControl.reverse = true;
        }
    }

    public void steeringInput(float val)
    {
        bicycleControl.Horizontal = val;
    }


    /// <summary>
    /// Bike callbacks pass forward, back, brake and steer values to the bike controller.
    /// </summary>
    public void bikeAccel(float val)
    {
        bike_control.accelFwd = val;
    }

    public void bikeBrake(bool val)
    {
        bike_control.brake = val;
    }

    public void bikeReverse(float val)
    {
        bike_control.accelBack = val;
    }

    public void bikeSteer(float val)
    {
        bike_control.steerAmount = val;
    }


    /// <summary>
    /// Car callbacks write the car controller's throttle, handbrake and steer inputs.
    /// </summary>
    public void carInput(float val)
    {
        vc.throttleInput = val;
    }
    public void carHandrake(float val)
    {
        vc.handbrakeInput = val;
    }
    public void carSteer(float val)
    {
        vc.steerInput = val;
    }

    /// <summary>
    /// Shows panel val and hides every other one; an index outside the array hides them all.
    /// </summary>
    public void activatingPanels(int val)
    {
        for (int i = 0; i < UiPanels.Length; i++)
        {
            if (i == val)
            {
                // Panel 0, shown when play starts, resumes or is revived, refreshes its vehicle
                // panel and steering controls each time it opens.
                if (val == 0)
                {
                    activatingVehicleInputPanel(ModeSelection.vehicleType);
                    activatingSteeringControls(PlayerPrefs.GetInt("SteeringInputValue"));
                }
                UiPanels[i].SetActive(true);
            }
            else
            {
                UiPanels[i].SetActive(false);
            }

        }
    }

    public void activatingVehicleInputPanel(int val)
    {
        // Same one-active rule for the vehicle input panels, keyed by vehicle type.
        for (int i = 0; i < vehicleTypePanel.Length; i++)
        {
            if (i == val)
            {
                vehicleTypePanel[i].SetActive(true);
            }
            else
            {
                vehicleTypePanel[i].SetActive(false);
            }

        }
    }

    // -----------SteeringWheel-----------
    void setSteeringWheel(int val)
    {
        // allSteerings is indexed by vehicle type, so it needs one entry per type.
        currentSteering = allSteerings[val];
    }

    void activatingSteeringControls(int val)
    {
        // Within the current vehicle's set, the control for steering mode val is shown and the
        // rest are hidden.
        if (ModeSelection.vehicleType == (int)VehicleType.Car)
        {
            for (int i = 0; i < carSteerings.Length; i++)
            {
                if (i == val)
                {
                    carSteerings[i].SetActive(true);
                }
                else
                {
                    carSteerings[i].SetActive(false);
                }
            }
        }
        else if (ModeSelection.vehicleType == (int)VehicleType.Bike)
        {
            for (int i = 0; i < bikeSteerings.Length; i++)
            {
                if (i == val)
                {
                    bikeSteerings[i].SetActive(true);
                }
                else
                {
                    bikeSteerings[i].SetActive(false);
                }
            }
        }
        else if (ModeSelection.vehicleType == (int)VehicleType.Bicycle)
        {
            for (int i = 0; i < bicyclesSteerings.Length; i++)
            {
                if (i == val)
                {
                    bicyclesSteerings[i].SetActive(true);
                }
                else
                {
                    bicyclesSteerings[i].SetActive(false);
                }
            }
        }

    }
    //-------------------------------------------

    public void GameComplete()
    {
        levelOverCollider.SetActive(false);

        // Unlocks the next level only when the finished level is the furthest reached: with key
        // "0Levels" at 3, finishing level 3 stores 4, while replaying level 1 changes nothing.
        if (PlayerPrefs.GetInt(ModeSelection.vehicleType + "Levels") == LevelSelection.level_num)
        {
            PlayerPrefs.SetInt(ModeSelection.vehicleType + "Levels", PlayerPrefs.GetInt(ModeSelection.vehicleType + "Levels") + 1);
        }

        // Marks the run as won, so setGameEndPrefs adds the 1000 bonus and bonusCash shows it.
        isbonus = true;

        // Level 9 and levels 2 and 6 get their own panels; only the last branch stops the clock,
        // saves rewards and starts the congratulation frames, which lead to the crown and then the
        // tally.
        if (LevelSelection.level_num == 9)
        {
            activatingPanels(5);
        }
        else if (LevelSelection.level_num == 2 || LevelSelection.level_num == 6)
        {
            activatingPanels(6);
        }
        else {
            activatingPanels(2);
            CancelInvoke("CheckTimer");
            setGameEndPrefs();
            InvokeRepeating("CongratulationTextEffect", 0, 0.2f);
        }

    }

    /// <summary>
    /// One handler for UI buttons, chosen by the string each button passes.
    /// </summary>
    public void btnEvents(string name)
    {
        if (name == "Home")
        {
            // timeScale is global and outlives scene loads, so it is reset to 1 before leaving in
            // case the game was paused.
            Time.timeScale = 1;
            Application.LoadLevel(0);
        }
        else if (name == "Restart")
        {
            Time.timeScale = 1;
            Application.LoadLevel("Loading");
        }
        else if (name == "Pause")
        {
            // timeScale 0 halts physics and the scaled-time repeating calls such as CheckTimer;
            // Resume sets it back to 1.
            Time.timeScale = 0;
            activatingPanels(1);
        }
        else if (name == "Resume")
        {
            Time.timeScale = 1;
            activatingPanels(0);
        }
        else if (name == "Next")
        {
            // Moves to the next level and loads the scene one build index before the current one.
            LevelSelection.level_num++;
            Application.LoadLevel(Application.loadedLevel - 1);
        }
        else if (name == "Steering")
        {
            // Each mode button saves its mode (0, 1 or 2) and updates the highlighted button;
            // Update reads the saved mode every frame, so steering follows it at once.
            setSteeringWheel(ModeSelection.vehicleType);
            PlayerPrefs.SetInt("SteeringInputValue", 0);
            selectingSteeringInput(PlayerPrefs.GetInt("SteeringInputValue"));

        }
        else if (name == "Buttons")
        {
            PlayerPrefs.SetInt("SteeringInputValue", 1);
            selectingSteeringInput(PlayerPrefs.GetInt("SteeringInputValue"));

        }
        else if (name == "Tilt")
        {
            PlayerPrefs.SetInt("SteeringInputValue", 2);
            selectingSteeringInput(PlayerPrefs.GetInt("SteeringInputValue"));
        }
        else if (name == "MoreApps")
        {
            ConsoliAds.Instance.MoreFunURL();
        }
        else if (name == "RateUs")
        {
            // Opens a store URL, then moves on to an end screen: the complete flow if the level
            // was won, otherwise the time-up flow.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.drivinggame");

            if (isbonus)
            {
                activatingPanels(2);
                CancelInvoke("CheckTimer");
                isbonus = true;
                setGameEndPrefs();
                InvokeRepeating("CongratulationTextEffect", 0, 0.2f);

            }
            else
            {
                activatingPanels(4);
                setGameEndPrefs();
                InvokeRepeating("BetterLuck", 0, 0.2f);
            }
        }
        else if (name == "1" || name == "2" || name == "3")
        {
        }
        else if (name == "RewardVideoShowRevive") {
            // Both revive buttons show the same Revive video; giveReward decides from levelTimer
            // what is granted.
            if (PluginsInitialization.isPluginInitialized)
            {
                ConsoliAds.Instance.ShowRewardedVideo((int)RewardedInterstialType.Revive);
                PluginsInitialization.isRewarded = false;
            }

        }
        else if (name == "RewardVideoShowTimeUp")
        {
            if (PluginsInitialization.isPluginInitialized)
            {
                ConsoliAds.Instance.ShowRewardedVideo((int)RewardedInterstialType.Revive);
                PluginsInitialization.isRewarded = false;
            }

        }
        else if (name == "CrossTimeUp")
        {
            // Declining a revive: CrossTimeUp leads to the time-up panel and CrossRevive to the
            // fail panel, each saving rewards and starting the frames that lead to the tally.
            activatingPanels(4);
            setGameEndPrefs();
            InvokeRepeating("BetterLuck", 0, 0.2f);
        }
        else if (name == "CrossRevive")
        {
            activatingPanels(3);
            setGameEndPrefs();
            InvokeRepeating("BetterLuck", 0, 0.2f);
        }
        else if (name == "Unlike")
        {
            // Same routing as RateUs, without opening the URL.
            if (isbonus)
            {
                activatingPanels(2);
                CancelInvoke("CheckTimer");
                isbonus = true;
                setGameEndPrefs();
                InvokeRepeating("CongratulationTextEffect", 0, 0.2f);
            }
            else
            {
                activatingPanels(4);
                setGameEndPrefs();
                InvokeRepeating("BetterLuck", 0, 0.2f);
            }
        }
        else if (name == "OKObjective")
        {
            // Starts play: panel 0 is shown, this level's length is loaded, and CheckTimer ticks
            // at once and then every second.
            activatingPanels(0);
            levelTimer = totalLevelTimer[LevelSelection.level_num];
            InvokeRepeating("CheckTimer", 0, 1);
        }

    }

    void selectingSteeringInput(int val)
    {
        // Values other than 0, 1 or 2 change no sprite.
        if (val == 0)
        {
            btnSteerings[val].image.sprite = steeringPressed[val];
            btnSteerings[1].image.sprite = steeringNormal[1];
            btnSteerings[2].image.sprite = steeringNormal[2];

        }
        else if (val == 1)
        {
            btnSteerings[val].image.sprite = steeringPressed[val];
            btnSteerings[0].image.sprite = steeringNormal[0];
            btnSteerings[2].image.sprite = steeringNormal[2];

        }
        else if (val == 2)
        {
            btnSteerings[val].image.sprite = steeringPressed[val];
            btnSteerings[0].image.sprite = steeringNormal[0];
            btnSteerings[1].image.sprite = steeringNormal[1];

        }
    }

    void setObjectives(int vehicleType, int levelNumber)
    {
        // Vehicle types other than the three leave the text unchanged; each array needs one entry
        // per level.
        if (vehicleType == (int)VehicleType.Car)
        {
            this.objectiveText.text = carObjectives[levelNumber];
        }
        else if (vehicleType == (int)VehicleType.Bike)
        {
            this.objectiveText.text = bikeObjectives[levelNumber];
        }
        else if (vehicleType == (int)VehicleType.Bicycle)
        {
            this.objectiveText.text = bicycleObjectives[levelNumber];
        }
    }

    public void updateCheckPoints(string val)
    {
        txtCheckPoint.text = val;
    }

    public GameObject getPlayer(int val)
    {
        // Returns the active vehicle's object for the given type, or null for any other value.
        if (val == (int)VehicleType.Car)
        {
            return vc.gameObject;
        }
        else if (val == (int)VehicleType.Bike)
        {
            return bike_control.gameObject;
        }
        else if (val == (int)VehicleType.Bicycle)
        {
            return b_rig.gameObject;
        }
        else
        {
            return null;
        }
    }

    public void setCheckPoints(int val)
    {
        // Checkpoint count used for the 50-per-checkpoint reward.
        this.checkPoint = val;

    }

    void checkPointCalculation()
    {
        // Counts tempCheckPoint up by one every 0.1 s, with a sound each step, then hands over to
        // checkPointCash; with 0 checkpoints it moves on at the first tick.
        if (tempCheckPoint >= checkPoint)
        {
            CancelInvoke("checkPointCalculation");
            InvokeRepeating("checkPointCash", 0, 0.1f);
        }
        else
        {
            sound_source.PlayOneShot(cashCalculation_aduio);
            tempCheckPoint++;
            lvlcheckPoints.text = tempCheckPoint.ToString();
            lvlcheckPointsFail.text = tempCheckPoint.ToString();
            lvlcheckPointsFailt.text = tempCheckPoint.ToString();
        }
    }

    void checkPointCash()
    {
        // Counts cash up by 1 every 0.1 s until it reaches checkPoint × 50; 4 checkpoints give 200
        // steps, about 20 s. isbonus then picks the bonus or no-bonus summary.
        if (totalCcheckPointCash >= (checkPoint * 50))
        {
            this.CancelInvoke("checkPointCash");
            if (isbonus)
            {
                Invoke("bonusCash", .1f);
            }
            else
            {
                Invoke("bonusCash1", .1f);
            }
        }
        else
        {
            sound_source.PlayOneShot(cashCalculation_aduio);
            totalCcheckPointCash++;
            lvlcheckPointsCash.text = totalCcheckPointCash.ToString();
            lvlcheckPointsCashFail.text = totalCcheckPointCash.ToString();
            lvlcheckPointsCashFailt.text = totalCcheckPointCash.ToString();
        }
    }

    void bonusCash()
    {
        // Winning summary: total = checkPoint × 50 + 1000, so 4 checkpoints give 1200.
        tempBonus = 1000;

        totalReward.text = ((checkPoint * 50) + 1000).ToString();
        totalRewardFail.text = ((checkPoint * 50) + 1000).ToString();
        totalRewardFailt.text = ((checkPoint * 50) + 1000).ToString();

        // Elapsed time: a 180 s level with 45 s left gives 135 s, shown as 02:15.
        float t = totalLevelTimer[LevelSelection.level_num] - levelTimer;

        string minutes = Mathf.Floor(t / 60).ToString("00");
        string seconds = (t % 60).ToString("00");

        this.lvlCompTimer.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        this.lvlFailTimer.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        this.lvlFailTimert.text = string.Format("{0:0}:{1:00}", minutes, seconds);

        this.CancelInvoke("bonusCash");

        lvlBonusCash.text = tempBonus.ToString();
        lvlBonusCashFail.text = tempBonus.ToString();
        lvlBonusCashFailt.text = tempBonus.ToString();

    }

    void bonusCash1()
    {
        // Summary without bonus: the bonus shows 0 and the total is checkPoint × 50.
        lvlBonusCash.text = 0.ToString();
        lvlBonusCashFail.text = 0.ToString();
        lvlBonusCashFailt.text = 0.ToString();

        totalReward.text = (checkPoint * 50).ToString();
        totalRewardFail.text = (checkPoint * 50).ToString();
        totalRewardFailt.text = (checkPoint * 50).ToString();

        float t = totalLevelTimer[LevelSelection.level_num] - levelTimer;

        string minutes = Mathf.Floor(t / 60).ToString("00");
        string seconds = (t % 60).ToString("00");

        this.lvlCompTimer.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        this.lvlFailTimer.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        this.lvlFailTimert.text = string.Format("{0:0}:{1:00}", minutes, seconds);
    }

    public void musicSliderChangeValue()
    {

        // Slider callbacks apply the value and save it, so the next Awake restores it.
        music_source.volume = music_slider.value;
        PlayerPrefs.SetFloat("MusicVolume", music_source.volume);
    }

    public void soundSliderChangeValue()
    {
        sound_source.volume = sound_slider.value;
        PlayerPrefs.SetFloat("SoundVolume", sound_source.volume);

        // Vehicle sounds follow the same slider through vehiclesAudio.
        vehiclesAudio(ModeSelection.vehicleType);
    }

    void setGameEndPrefs()
    {
        float collectedCash;
        // Adds this run's cash (checkPoint × 50, plus 1000 when won) to the saved total on every
        // call.
        if (isbonus)
        {
            collectedCash = (checkPoint * 50) + 1000;
        }
        else
        {
            collectedCash = (checkPoint * 50);
        }

        PlayerPrefs.SetFloat("Cash", PlayerPrefs.GetFloat("Cash") + collectedCash);

        // Best cash per vehicle and level; the key joins vehicle type and level number, so type 1,
        // level 3 gives "13LevelCash".
        if (collectedCash > PlayerPrefs.GetFloat(ModeSelection.vehicleType + LevelSelection.level_num.ToString() + "LevelCash"))
        {
            PlayerPrefs.SetFloat((ModeSelection.vehicleType + LevelSelection.level_num.ToString() + "LevelCash"), collectedCash);
        }

        // Best time keeps the lower elapsed time; a stored 0, which GetFloat returns for a missing
        // key, counts as no record yet.
        float time = totalLevelTimer[LevelSelection.level_num] - levelTimer;

        if ((time < PlayerPrefs.GetFloat(ModeSelection.vehicleType + LevelSelection.level_num.ToString() + "Timer")) || (PlayerPrefs.GetFloat(ModeSelection.vehicleType + LevelSelection.level_num.ToString() + "Timer") == 0))
        {
            PlayerPrefs.SetFloat(ModeSelection.vehicleType + LevelSelection.level_num.ToString() + "Timer", time);
        }
    }

    /// <summary>
    /// Steps through the blnt sprites every 0.2 s, then uses one extra tick to start the checkpoint
    /// tally. tempBetter is never reset, so it runs once per scene load.
    /// </summary>
    void BetterLuck()
    {
        // Example: with 3 frames, the ticks at 0, 0.2 and 0.4 s show them and the tick at 0.6 s
        // starts the tally.
        if (tempBetter > (blnt.Length - 1))
        {
            CancelInvoke("BetterLuck");
            InvokeRepeating("checkPointCalculation", 0, 0.1f);

        }
        else
        {
            blntTimeUp.sprite = blnt[tempBetter];
            blntLevelFail.sprite = blnt[tempBetter];
            tempBetter++;
        }
    }

    /// <summary>
    /// Once the frames are shown, the crown and its animator are turned on; the crown animation is
    /// held off until then. placeCrown then starts the tally once the crown stands at crown2.
    /// </summary>
    void CongratulationTextEffect()
    {
        // With no congratulation frames, the crown appears on the first tick.
        if (tempCongo > (congratulation.Length - 1))
        {
            CancelInvoke("CongratulationTextEffect");
            crown.gameObject.SetActive(true);
            crown.transform.parent.GetComponent<Animator>().enabled = true;
            InvokeRepeating("placeCrown", 0, 0.1f);
        }
        else
        {
            congo.sprite = congratulation[tempCongo];
            tempCongo++;
        }
    }

    void placeCrown()
    {
        Debug.Log(crown.transform.position.y + " " + crown2.transform.position.y);
        // The four checks form an open box of crownTolerance around crown2 in x and y, with z
        // ignored; polling every 0.1 s goes on until the animated crown enters it.
        if (this.crown.transform.position.x < (crown2.transform.position.x + crownTolerance))
        {
            if (this.crown.transform.position.x > (crown2.transform.position.x - crownTolerance))
            {
                if (this.crown.transform.position.y < (crown2.transform.position.y + crownTolerance))
                {
                    if (this.crown.transform.position.y > (crown2.transform.position.y - crownTolerance))
                    {
                        this.CancelInvoke("placeCrown");
                        InvokeRepeating("checkPointCalculation", 0, 0.1f);
                    }
                }
            }
        }
    }
    public void anyFunc()
    {
        // Starts the checkpoint tally directly, without the frame animations.
        InvokeRepeating("checkPointCalculation", 0, 0.1f);
    }

    public void revivePlayer()
    {
        // Resets the player through the CheckPointContainer on the first child and returns to
        // panel 0; the clock is not restarted here.
        transform.GetChild(0).GetComponent<CheckPointContainer>().ResetPlayer();
        activatingPanels(0);
    }

    public void timeReward()
    {
        // Returns to panel 0 without changing levelTimer or restarting CheckTimer.
        activatingPanels(0);
    }
    void vehiclesAudio(int val)
    {
        if (val == (int)VehicleType.Car)
        {
            // At a slider value of 0.2 or below the vehicle's own sound is turned off: the car's
            // VehicleAudio is disabled, the bike's third child under its first child is hidden,
            // and the bicycle's AudioSource is muted.
            if (sound_slider.value <= 0.2f)
            {
                vc.GetComponent<VehicleAudio>().enabled = false;
            }
            else
            {
                vc.GetComponent<VehicleAudio>().enabled = true;
            }
        }
        else if (val == (int)VehicleType.Bike)
        {
            if (sound_slider.value <= 0.2f)
            {
                bike_control.gameObject.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            }
            else { 
                bike_control.gameObject.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            }
        }
        else if (val == (int)VehicleType.Bicycle)
        {
            if (sound_slider.value <= 0.2f) {
                b_rig.GetComponent<AudioSource>().mute = true;
            }
            else { 
                b_rig.GetComponent<AudioSource>().mute = false;
            }
        }
    }
    /// <summary>
    /// The completed-ad event is static and fires for any rewarded video. The isRewarded flag is
    /// cleared just before each show, so each video grants once. A levelTimer at or below zero
    /// means this is the time-up revive, which grants 120 more seconds and adds them to the level
    /// length, so the elapsed time stays right. Otherwise it is the crash revive: the player is
    /// reset to the checkpoint and the clock restarts, because LevelFail stopped it.
    /// </summary>
    void giveReward()
    {
        if (!PluginsInitialization.isRewarded)
        {
            if (levelTimer <= 0)
            {
                levelTimer = 120;
                totalLevelTimer[LevelSelection.level_num] += 120;
                activatingPanels(0);
                InvokeRepeating("CheckTimer", 0, 1);

            }
            else
            {
                GetComponentInChildren<CheckPointContainer>().ResetPlayer();

                InvokeRepeating("CheckTimer", 0, 1);
                activatingPanels(0);
            }
            PluginsInitialization.isRewarded = true;
        }
    }

}
