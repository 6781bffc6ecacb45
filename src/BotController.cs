/*
 * Drives one wild animal. Awake works out the species from the GameObject's name, squares the
 * follow and attack distances and caches the game manager, player and PlayerController. While the
 * game is in Play, each Update moves the animal according to its state, now and then rerolls that
 * state at random, and chases and bites the player when it is aggressive and close. ChangeState is
 * the one place that turns a state and species into an animation clip. When health reaches zero,
 * one Update grants XP and task counters, and later frames only count down to the object's
 * destruction.
 */
using UnityEngine;
using System;

public class BotController : Bot
{
    /// <summary>
    /// State codes stored in state. Only these four values are moved by Update or given a clip by
    /// ChangeState.
    /// </summary>
    const int AIDLE = 0;
    const int ARUN = 1;	
    const int AWALK = 2;
    const int AATTACK = 7;

    /// <summary>
    /// Species codes for botType. If the object's name matches none of the names in Awake, botType
    /// keeps the value it was given in the inspector.
    /// </summary>
    const int RAT = 1;
    const int RABBIT = 2;
    const int ALCATRAZ = 3;
    const int STAG = 4;
    const int MAGPIE = 5;
    const int RAVEN = 6;
    const int FOX = 7;
    const int BOAR = 8;
    const int WOLF = 9;
    const int BEAR = 10;
    const int HORSE = 11;

    /// <summary>
    /// Squared horizontal distance beyond which a living Animal-tagged bot removes itself. 14400 is
    /// 120 squared, so the limit is 120 units.
    /// </summary>
    const int DISTTODESTROYSQR = 14400;

    /// <summary>
    /// Seconds a body stays after a death through health loss. A death through a DeadForAnimal
    /// trigger uses 3 instead.
    /// </summary>
    const float DEADTIMER = 8;

    public int botType;

    /// <summary>
    /// Both distances are entered as plain lengths, and Awake squares them so they can be compared
    /// with sqrMagnitude. For example, 10 becomes 100.
    /// </summary>
    public float distToFollow;
    public float distToAttack;
    public float speedAnimal;

    public float healthCurrent;
    public float healthMax;

    public bool agressive; // Враждебный

    /// <summary>
    /// OnEnable sets this field directly, and every other change goes through ChangeState so the
    /// clip stays in step with the state.
    /// </summary>
    public int state;

    public GameObject head;

    /// <summary>
    /// When set, the bot moves backwards and the chase turns it an extra 180 degrees, so backward
    /// motion still carries it toward the player.
    /// </summary>
    public bool moveback;

    /// <summary>
    /// Speed factor for movement. It is refreshed from speedAnimal each frame and quartered when
    /// the bot is very close to the player.
    /// </summary>
    float runSpeed;
    float turnSpeed;
    bool isded;

    public Animation anim;
    bool rt;
    GameManager gm;

    Vector3 tv;
    /// <summary>
    /// Last computed facing. The chase and the border bounce use it to rebuild a yaw-only rotation.
    /// </summary>
    Quaternion tq;

    bool fly;

    float sqrDistToPlayer;
    float sqrFlatDistToPlayer;

    public bool iNeed; // Если это true то спавн не зависит от расстояния

    public NPCType type;

    Transform trPlayer;
    Transform trThis;

    PlayerController plc;

    /// <summary>
    /// Shared between the random roaming roll and the attack branch, which overwrites it.
    /// </summary>
    int roll;

    /// <summary>
    /// Attack cooldown in seconds. It starts at 0, so the first hit check runs as soon as a chase
    /// begins.
    /// </summary>
    float timeAttack;

    float dedtimer;

    /// <summary>
    /// Exposes healthCurrent through Bot, for readers such as HealthIndicator. Lowering it below
    /// healthMax makes the bot aggressive on the next Update.
    /// </summary>
    public override float Health
    {
        get
        {
            return healthCurrent;
        }
        set
        {
            healthCurrent = value;
        }
    }

    public override float HealthMax
    {
        get
        {
            return healthMax;
        }
        set
        {
            healthMax = value;
        }
    }

    void Awake()
    {
        // Needs a scene object named "GameManager" that carries both a GameManager and a
        // PlayerController. Otherwise this throws, and the bot cannot run.
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        trPlayer = gm.PL.transform;
        trThis = this.transform;
        plc = GameObject.Find("GameManager").GetComponent<PlayerController>();

        dedtimer = DEADTIMER;

        // Every bot starts at full health, whatever healthCurrent was set to in the inspector.
        healthCurrent = healthMax;

        // Done only once in Awake, so re-enabling the object does not square the values again.
        distToFollow *= distToFollow;
        distToAttack *= distToAttack;

        // The "(Clone)" variants match the suffix Unity adds to instantiated prefabs. Any other
        // renamed copy falls through the chain.
        if (this.name == "BotRat" || this.name == "BotRat(Clone)")
            botType = RAT;
        else if (this.name == "BotRabbit" || this.name == "BotRabbit(Clone)")
            botType = RABBIT;
        else if (this.name == "BotAlcatraz" || this.name == "BotAlcatraz(Clone)")
            botType = ALCATRAZ;
        else if (this.name == "BotStag" || this.name == "BotStag(Clone)")
            botType = STAG;
        else if (this.name == "BotRaven" || this.name == "BotRaven(Clone)")
            botType = RAVEN;
        else if (this.name == "BotMagpie" || this.name == "BotMagpie(Clone)")
            botType = MAGPIE;
        else if (this.name == "BotFox" || this.name == "BotFox(Clone)")
            botType = FOX;
        else if (this.name == "BotBoar" || this.name == "BotBoar(Clone)")
            botType = BOAR;
        else if (this.name == "BotBear" || this.name == "BotBear(Clone)")
            botType = BEAR;
        else if (this.name == "BotWolf" || this.name == "BotWolf(Clone)")
            botType = WOLF;
        else if (this.name == "BotHorse" || this.name == "BotHorse(Clone)")
            botType = HORSE;

        // An Animation assigned in the inspector is kept; otherwise the one on this object is
        // used.
        if (anim == null)
            anim = this.GetComponent<Animation>();

        // Starts a looping clip at spawn. Rat, alcatraz and raven get no clip here.
        if (botType == STAG)
            anim.Play("walk");
        else if (botType == RABBIT)
            anim.Play("run");
        else if (botType == FOX)
            anim.Play("run");
        else if (botType == BOAR)
            anim.Play("walk");
        else if (botType == MAGPIE)
            anim.Play("idle");
        else if (botType == WOLF)
            anim.Play("walk");
        else if (botType == BEAR)
            anim.Play("walk");
        else if (botType == HORSE)
            anim.Play("Tarsus");
    }

    /// <summary>
    /// In Unity, OnEnable runs after Awake, so botType is already resolved here. The state is set
    /// without ChangeState, so the clip can differ from ChangeState's: a rabbit gets AWALK but
    /// plays "run", whereas ChangeState(AWALK) plays "hop".
    /// </summary>
    void OnEnable()
    {
        if (botType == MAGPIE)
            state = AIDLE;
        else
            state = AWALK;

        // Замена анимации
        if (botType == STAG)
            anim.Play("walk");
        else if (botType == RABBIT)
            anim.Play("run");
        else if (botType == FOX)
            anim.Play("run");
        else if (botType == BOAR)
            anim.Play("walk");
        else if (botType == WOLF)
            anim.Play("walk");
        else if (botType == BEAR)
            anim.Play("walk");
        else if (botType == MAGPIE)
            anim.Play("idle");
        else if (botType == HORSE)
            anim.Play("Tarsus");
    }

    /// <summary>
    /// Sets the state, then plays that species' clip for it. Species with no entry for a state keep
    /// whatever clip is already playing.
    /// </summary>
    void ChangeState(int a)
    {
        state = a;

        if (state == AIDLE)
        {
            if (botType == STAG)
                anim.Play("idle1");
            else if (botType == RABBIT)
                anim.Play("idle1");
            else if (botType == FOX)
                anim.Play("idle1");
            else if (botType == BOAR)
                anim.Play("idle");
            else if (botType == MAGPIE)
                anim.Play("idle");
            else if (botType == WOLF)
                anim.Play("idleLookAround");
            else if (botType == BEAR)
                anim.Play("idle4Legs");
            else if (botType == HORSE)
                anim.Play("Idle02");
        }
        else if (state == ARUN)
        {
            if (botType == STAG)
                anim.Play("run");
            else if (botType == RABBIT)
                anim.Play("run");
            else if (botType == FOX)
                anim.Play("run");
            else if (botType == BOAR)
                anim.Play("run");
            else if (botType == WOLF)
                anim.Play("run");
            else if (botType == MAGPIE)
                anim.Play("walk");
            else if (botType == BEAR)
                anim.Play("run");
            else if (botType == HORSE)
                anim.Play("Gallop");
        }
        else if (state == AWALK)
        {
            if (botType == STAG)
                anim.Play("walk");
            else if (botType == RABBIT)
                anim.Play("hop");
            else if (botType == FOX)
                anim.Play("walk");
            else if (botType == BOAR)
                anim.Play("walk");
            else if (botType == WOLF)
                anim.Play("walk");
            else if (botType == MAGPIE)
                anim.Play("walk");
            else if (botType == BEAR)
                anim.Play("walk");
            else if (botType == HORSE)
                anim.Play("Tarsus");
        }
        else if (state == AATTACK)
        {
            if (botType == STAG)
                anim.Play("hornAttack2");
            else if (botType == RABBIT)
                anim.Play("hop");
            else if (botType == FOX)
                anim.Play("bite");
            else if (botType == BOAR)
                anim.Play("attack1");
            else if (botType == MAGPIE)
                anim.Play("tail_attack");
            else if (botType == WOLF)
                anim.Play("standBite");
            else if (botType == BEAR)
                anim.Play("4LegsBiteAttack");
            else if (botType == HORSE)
                anim.Play("Attack01");

        }
    }

    void Update()
    {
        // While the game is not in the Play state, everything stops, including the death timer.
        if (gm.gameState != GameManager.GameState.Play)
            return;

        // A dead bot does nothing else. Its timer only counts down in Play, so pausing also
        // freezes bodies.
        if (isded)
        {
            dedtimer -= Time.deltaTime;

            if (dedtimer < 0)
                Destroy(this.gameObject);

            return;
        }

        // Any damage switches the bot to aggressive. Only a BotBorder trigger turns that off
        // again, by raising healthMax to the current health.
        if (healthCurrent < healthMax)
            agressive = true;

        // Only ARUN and AWALK move the bot. Speed is runSpeed×5 when running and ×3 when walking,
        // per second. For example, speedAnimal 2 gives 10 units/s running and 6 walking. Idle and
        // attack stand still.
        if (state == ARUN)
        {
            this.transform.rotation = Quaternion.Euler(0, this.transform.rotation.eulerAngles.y + (turnSpeed * Time.deltaTime), 0);

            if (!moveback)
                this.transform.position += (this.transform.forward) * runSpeed * 5 * Time.deltaTime;
            else
                this.transform.position -= (this.transform.forward) * runSpeed * 5 * Time.deltaTime;
        }
        else if (state == AWALK)
        {
            this.transform.rotation = Quaternion.Euler(0, this.transform.rotation.eulerAngles.y + (turnSpeed * Time.deltaTime), 0);

            if (!moveback)
                this.transform.position += (this.transform.forward) * runSpeed * 3 * Time.deltaTime;
            else
                this.transform.position -= (this.transform.forward) * runSpeed * 3 * Time.deltaTime;
        }

        // Random roaming is checked every 12th frame. Range(0, 80) on ints returns 0 to 79, so
        // 0, 1 and 2 each change the state.
        if (botType != MAGPIE && (Time.frameCount % 12) == 0)
        {
            // Each check has a 3 in 80 chance of changing state. Magpies are skipped, so they
            // leave idle only through the chase logic.
            roll = UnityEngine.Random.Range(0, 80);

            if (roll == 0)
                ChangeState(AIDLE);
            else if (roll == 1)
                ChangeState(ARUN);
            else if (roll == 2)
                ChangeState(AWALK);

        }


        if (healthCurrent > 0)
        {
            // Only Animal-tagged bots chase and attack. Food-tagged bots only roam and despawn.
            if (this.gameObject.CompareTag("Animal"))
            {
                // sqrDistToPlayer includes height and drives the follow and attack checks;
                // sqrFlatDistToPlayer ignores height and is used only for the despawn check.
                sqrDistToPlayer = (trThis.position - trPlayer.position).sqrMagnitude;

                sqrFlatDistToPlayer = (new Vector3(trThis.position.x, 0, trThis.position.z) - new Vector3(trPlayer.position.x, 0, trPlayer.position.z)).sqrMagnitude;

                // Destroy is deferred to the end of the frame, so the rest of this Update still
                // runs. iNeed exempts the bot from this check.
                if (sqrFlatDistToPlayer > DISTTODESTROYSQR && !iNeed)
                    Destroy(this.gameObject);


                // Both values are squared. With distToFollow entered as 10, the chase starts
                // inside 10 units.
                if (sqrDistToPlayer < distToFollow)
                {
                    // The chase also needs the player within 1.6 units of height, so animals do
                    // not chase toward a player standing far above or below them.
                    if (Mathf.Abs(trThis.position.y - trPlayer.position.y) < 1.6f && agressive)
                    {
                        runSpeed = speedAnimal;

                        this.transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y, 0);

                        // LookRotation can tilt the bot toward the player. Saving the result in tq
                        // and rebuilding the rotation from its yaw alone keeps the bot upright.
                        this.transform.rotation = Quaternion.LookRotation(gm.PL.transform.position - this.transform.position, Vector3.up);

                        tq = this.transform.rotation;

                        if (!moveback)
                            this.transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y, 0);
                        else
                            this.transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y + 180, 0);


                        // This compares against 0.75 of the squared distance. With distToAttack 4
                        // (16 after squaring), the threshold is 12, about 3.46 units.
                        if (sqrDistToPlayer < distToAttack * 0.75f)
                            ChangeState(AATTACK);


                        if (timeAttack <=0)
                        {
                            // roll is forced to 0, so the walk branch below never runs.
                            roll = 0;

                            if(roll ==0)
                            {
                                // The hit is measured from the head transform rather than the
                                // body, against the full squared attack distance.
                                if ((head.transform.position-trPlayer.position).sqrMagnitude <distToAttack)
                                {
                                    // A magpie hit removes 30 health and every other species 3,
                                    // applied directly to the PlayerController.
                                    plc.healthCurrent -= botType==MAGPIE?30:3;
                                    // Looked up by name on every hit, so the scene needs an object
                                    // named "FadeRed" with a FadeRed component.
                                    GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();

                                    if (botType == RAT)
                                    {
                                    }
                                    else if (botType == ALCATRAZ)
                                    {
                                        plc.SoundPlay("small_animal_attack");
                                    }
                                    else if (botType == STAG)
                                    {
                                        plc.SoundPlay("small_animal_attack");
                                    }
                                    else if (botType == MAGPIE && !Sounder.Instance.IsPlaying("dragon_attack"))
                                    {
                                        plc.SoundPlay("dragon_attack");
                                    }
                                    else if (botType == RAVEN)
                                    {
                                        plc.SoundPlay("small_animal_attack");
                                    }
                                    else if (botType == FOX)
                                    {
                                        plc.SoundPlay("small_animal_attack");
                                    }
                                    else if (botType == BOAR)
                                    {
                                        plc.SoundPlay("pig_attack");
                                    }
                                    else if (botType == WOLF)
                                    {
                                        plc.SoundPlay("wolf_attack");
                                    }
                                    else if (botType == BEAR)
                                    {
                                        plc.SoundPlay("big_animal_attack");
                                    }
                                    else if (botType == HORSE)
                                    {
                                        plc.SoundPlay("horse_attack");
                                    }

                                    ChangeState(AATTACK);
                                }
                            }
                            else if(roll ==1)
                            {
                                if (sqrDistToPlayer < distToAttack * 2)
                                    ChangeState(AWALK);
                            }

                            // Because the value is squared, ×2 means about 1.41 times the
                            // distance. With distToAttack 4, that is √32 ≈ 5.66 units.
                            if (sqrDistToPlayer > distToAttack * 2)
                                ChangeState(ARUN);

                            // The cooldown restarts after every check, whether or not the bite
                            // landed.
                            timeAttack = 1.5f;
                        }
                        else
                        {
                            timeAttack -= Time.deltaTime;
                        }

                        // Within the close threshold the bot creeps at a quarter speed instead of
                        // overshooting the player.
                        if (sqrDistToPlayer < distToAttack * 0.75f)
                            runSpeed = speedAnimal / 4;
                        else
                            runSpeed = speedAnimal;
                    }
                    else
                    {
                        runSpeed = speedAnimal;
                    }
                }
                else
                {
                    runSpeed = speedAnimal;
                }
            }
            else if (this.gameObject.CompareTag("food"))
            {
                sqrDistToPlayer = (trThis.position - trPlayer.position).sqrMagnitude;

                // Food uses a fixed squared limit that includes height: 9000, about 94.9 units.
                if (sqrDistToPlayer > 9000 && !iNeed)
                    Destroy(this.gameObject);

                runSpeed = speedAnimal;
            }
        }
        else //  Dead
        {
            // Set before the rewards, so the next Update returns at the top and the rewards are
            // granted only once.
            isded = true;

            if (botType == FOX)
            {
                // The task counter rises only when the player's task reports the correct zone. The
                // XP is granted either way.
                if (plc.task_aux.correct_zone)
                    plc.currentFox++;

                gm.playerInfo.XP+=35;
                gm.playerInfo.xpCurrency += 35;

                Sounder.Instance.Play("get_goins");

                anim.Play("death");
                plc.SoundPlay("big_animal_dei");
            }
            else if (botType == BOAR)
            {
                if (plc.task_aux.correct_zone)
                    plc.currentHogs++;

                gm.playerInfo.XP += 45;
                gm.playerInfo.xpCurrency += 45;

                Sounder.Instance.Play("get_goins");

                anim.Play("death");
                plc.SoundPlay("smal_animal_die");
            }
            else if (botType == STAG)
            {
                if (plc.task_aux.correct_zone)
                    plc.currentStag++;

                gm.playerInfo.XP += 40;
                gm.playerInfo.xpCurrency += 40;

                Sounder.Instance.Play("get_goins");

                anim.Play("death");
                plc.SoundPlay("big_animal_dei");
            }
            else if (botType == WOLF)
            {
                if (plc.task_aux.correct_zone)
                    plc.currentWofs++;

                gm.playerInfo.XP += 50;
                gm.playerInfo.xpCurrency += 50;

                Sounder.Instance.Play("get_goins");

                anim.Play("death");
                plc.SoundPlay("big_animal_dei");
            }
            else if (botType == BEAR)
            {
                if (plc.task_aux.correct_zone)
                    plc.currentBear += 1;

                gm.playerInfo.XP += 100;
                gm.playerInfo.xpCurrency += 100;

                Sounder.Instance.Play("get_goins");

                anim.Play("4LegsDeath");
                plc.SoundPlay("big_animal_dei");
            }
            else if(botType == MAGPIE)
            {
                if (plc.task_aux.correct_zone)
                    plc.currentBear += 1;

                gm.playerInfo.XP += 150;
                gm.playerInfo.xpCurrency += 150;

                Sounder.Instance.Play("get_goins");
                Sounder.Instance.Play("dragon_die");

                anim.Play("death");
                plc.SoundPlay("big_animal_dei");
            }
            else if (this.gameObject.CompareTag("Wizard"))
            {
                if (plc.task_aux.correct_zone)
                    plc.currentMages++;
            }
            else if(botType == HORSE)
            {
                gm.playerInfo.XP+=50;
                gm.playerInfo.xpCurrency += 50;

                Sounder.Instance.Play("get_goins");

                anim.Play("Death");
                plc.SoundPlay("horse_hit");
            }
        }
    }

    /// <summary>
    /// Border and death triggers. Food ignores borders but can still die on a DeadForAnimal
    /// trigger.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (!this.gameObject.CompareTag("food") && col.gameObject.CompareTag("BotBorder"))
        {
            tq = this.transform.rotation;
            this.transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y + 180, 0);

            healthMax = healthCurrent;
            agressive = false;
        }

        // This death skips the reward branch and the death clip, and removes the body after 3
        // seconds.
        if (col.gameObject.CompareTag("DeadForAnimal"))
        {
            isded = true;
            dedtimer = 3;
        }
    }
}
