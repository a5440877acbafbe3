/*
 * Runs wave-based enemy spawning. Start reads the difficulty and then loops forever, calling Spawn
 * once the pause between waves has passed. Each Spawn call places at most one enemy and then waits
 * spawnTime seconds. Spawned enemies become children of this object, and Update counts them to
 * detect when a wave is cleared. nextWave then shows a banner, resets the spawn count and raises
 * the wave number. It also scales enemy health, wave size, sprint chance and the spawn interval,
 * and may add a new enemy type to the pool.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class WaveSpawner : MonoBehaviour
{
    public AchievementManagerScript achievementManagerScript;
    public GUISkin Skin;
    public GameObject[] spawnLocations;
    public int totalSpawns;
    public GameObject[] enemyToSpawn;
    public GameObject enemyWave5;
    public GameObject enemyWave8;
    public GameObject enemyWave12;
    public GameObject enemyWave15;
    public Transform guitext;
    public Transform guitextCurrent;
    public int spawnRange;
    public float maxEnemiesOnScreen;
    public AudioClip spawnSound;
    public AudioClip waveClearSound;
    private float enemyToSpawnHealth;
    private GameObject player;
    public float spawnTime;
    private int wave;
    private float timeTillNextRound;
    public int maxEnemyCount;
    private int enemySpawnedCount;
    private int enemysLeft;
    private bool ready;
    private object gameManager;
    public float nextWaveTime;
    private float sprintChance;
    public float difficulty;
    private float seconds;
    private int spawnMin;
    private int spawnMax;

    public WaveSpawner()
    {
        this.spawnRange = 1;
        this.maxEnemiesOnScreen = 14;
        this.enemyToSpawnHealth = 150;
        this.spawnTime = 2f;
        this.wave = 1;
        this.maxEnemyCount = 3;
        this.ready = true;
        this.nextWaveTime = 10;
        this.sprintChance = 2.5f;
        this.difficulty = 2f;
        this.seconds = 10f;
        this.spawnMin = 44;
        this.spawnMax = 100;
    }

    /// <summary>
    /// Grows the enemy pool by one, copying the old entries and appending the new prefab. The array
    /// must already exist.
    /// </summary>
    public virtual void AddEnemy(GameObject enemy)
    {
        GameObject[] previous = this.enemyToSpawn;
        this.enemyToSpawn = new GameObject[previous.Length + 1];
        int index = 0;
        while (index < previous.Length)
        {
            this.enemyToSpawn[index] = previous[index];
            index++;
        }
        this.enemyToSpawn[this.enemyToSpawn.Length - 1] = enemy;
    }

    public virtual void AddSpawnPoint(GameObject sp)
    {
        GameObject[] previous = this.spawnLocations;
        this.spawnLocations = new GameObject[previous.Length + 1];
        int index = 0;
        while (index < previous.Length)
        {
            this.spawnLocations[index] = previous[index];
            index++;
        }
        this.spawnLocations[this.spawnLocations.Length - 1] = sp;
    }

    public virtual void DisplayWave()
    {
        // The banner starts at font size 100. Update shrinks it each frame until it drops to 25 or
        // below.
        Transform banner = (Transform) Instantiate(this.guitext, new Vector3(0.5099999f, 0.6594343f, 0f), base.transform.rotation);
        this.guitextCurrent = banner;
        ((GUIText) banner.GetComponent(typeof(GUIText))).fontSize = 100;
        ((GUIText) banner.GetComponent(typeof(GUIText))).text = "Wave " + this.wave + " Cleared";
        Fade.use.StartCoroutine_Auto(Fade.use.Alpha(((GUIText) banner.GetComponent(typeof(GUIText))).material, 1f, -2f, 5f));
    }

    /// <summary>
    /// Spawn calls this to pick the prefab to instantiate. Range(int, int) excludes its upper
    /// bound, so the default 44 to 100 gives rolls 44 to 99. Each of those rolls picks entry 1 one
    /// time in three and entry 0 otherwise.
    /// </summary>
    public virtual GameObject RandSpawn()
    {
        // These checks widen the roll range as special waves are reached. The new bounds stay in
        // place for later waves because nothing resets them. For example, after wave 15 (with
        // every special prefab set) the range is 1 to 84, and every roll band below can occur.
        if ((this.wave == 5) && (this.enemyWave5 != null))
        {
            this.spawnMax = 85;
            this.spawnMin = 31;
        }
        if ((this.wave == 8) && (this.enemyWave8 != null))
        {
            this.spawnMin = 21;
        }
        if ((this.wave == 12) && (this.enemyWave12 != null))
        {
            this.spawnMin = 11;
        }
        if ((this.wave == 15) && (this.enemyWave15 != null))
        {
            this.spawnMin = 1;
        }
        int roll = UnityEngine.Random.Range(this.spawnMin, this.spawnMax);
        GameObject prefab = null;
        // Rolls map to pool indexes 5, 4, 0 or 3, 2, and 1 or 0. The pool needs enough entries for
        // any band the current range can reach.
        if (roll <= 10)
        {
            prefab = this.enemyToSpawn[5];
        }
        if ((roll >= 11) && (roll <= 20))
        {
            prefab = this.enemyToSpawn[4];
        }
        if ((roll >= 21) && (roll <= 30))
        {
            prefab = (UnityEngine.Random.Range(0, 2) != 0) ? this.enemyToSpawn[0] : this.enemyToSpawn[3];
        }
        if ((roll >= 31) && (roll <= 43))
        {
            prefab = this.enemyToSpawn[2];
        }
        if (roll >= 44)
        {
            prefab = (UnityEngine.Random.Range(0, 3) == 0) ? this.enemyToSpawn[1] : this.enemyToSpawn[0];
        }
        return prefab;
    }

    public virtual void OnDrawGizmos()
    {
        int index = 0;
        while (index < this.spawnLocations.Length)
        {
            Gizmos.DrawIcon(this.spawnLocations[index].transform.position, "SpawnPoint.png", true);
            index++;
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = this.Skin;
        // The countdown label shows only while the time since the last wave clear is within
        // nextWaveTime, the game is not paused and seconds has not gone below zero.
        if ((Time.time - this.timeTillNextRound) <= this.nextWaveTime)
        {
            if (((Time.timeScale > 0f) && (this.seconds >= 0f)) && ((Time.time - this.timeTillNextRound) >= (this.nextWaveTime - this.nextWaveTime)) && ((Time.time - this.timeTillNextRound) < this.nextWaveTime))
            {
                GUIStyle style = new GUIStyle("LabelCenter");
                GUI.Label(new Rect(Screen.width / 2 - 100, 50f, 200f, 30f), "Incoming Wave... " + Mathf.Round(this.seconds).ToString(), style);
            }
        }
    }

    /// <summary>
    /// Spawning is driven from this coroutine rather than from Update, so each Spawn call is
    /// awaited for its full spawnTime before the next one starts.
    /// </summary>
    public virtual IEnumerator Start()
    {
        this.seconds = this.nextWaveTime;
        if (GameObject.Find("_GameManager"))
        {
            this.gameManager = GameObject.Find("_GameManager").GetComponent("GameManager");
        }
        this.achievementManagerScript = (AchievementManagerScript) GameObject.Find("_AchievementManager").GetComponent(typeof(AchievementManagerScript));
        if (GameObject.FindWithTag("Player"))
        {
            this.player = GameObject.FindWithTag("Player");
        }
        // Difficulty 1 to 4 maps to a spawn interval of 6, 5, 3.5 or 2 seconds. Any other stored
        // value keeps the interval set in the constructor.
        this.difficulty = PlayerPrefs.GetFloat("CurrentDifficulty");
        if (this.difficulty == 1f)
        {
            this.spawnTime = 6f;
        }
        else if (this.difficulty == 2f)
        {
            this.spawnTime = 5f;
        }
        else if (this.difficulty == 3f)
        {
            this.spawnTime = 3.5f;
        }
        else if (this.difficulty == 4f)
        {
            this.spawnTime = 2f;
        }
        this.timeTillNextRound = Time.time;
        if (this.difficulty == 1f)
        {
            yield return new WaitForSeconds(0.001f);
            this.achievementManagerScript.AThenoob();
        }
        // During the pause after a wave clear this just waits a frame at a time. Once the pause
        // ends, spawning repeats every spawnTime seconds.
        while (true)
        {
            if ((Time.time - this.timeTillNextRound) > this.nextWaveTime)
            {
                yield return this.StartCoroutine(this.Spawn(this.spawnTime));
            }
            yield return null;
        }
    }

    public virtual void Update()
    {
        // Enemies are parented to this transform, so the living count is the child count minus
        // totalSpawns.
        this.enemysLeft = base.transform.childCount - this.totalSpawns;
        if (this.gameManager != null)
            RuntimeServices.SetProperty(this.gameManager, "survivalWaves", this.wave);
        // When all of a wave's enemies have spawned and none remain, nextWave starts. The ready
        // flag stops a second call during its one-frame yield. Resetting enemySpawnedCount ends
        // this condition afterwards.
        if ((this.enemysLeft == 0) && (this.enemySpawnedCount == this.maxEnemyCount))
        {
            this.StartCoroutine_Auto(this.nextWave());
        }
        // The cast truncates the result. At 60 fps the step is about 0.83, so 100 becomes 99 and
        // the banner shrinks by whole points.
        if (this.guitextCurrent && (((GUIText) this.guitextCurrent.GetComponent(typeof(GUIText))).fontSize > 25))
        {
            ((GUIText) this.guitextCurrent.GetComponent(typeof(GUIText))).fontSize = (int) (((GUIText) this.guitextCurrent.GetComponent(typeof(GUIText))).fontSize - 25 * Time.deltaTime * 2);
        }
        // Outside the pause, seconds is held at nextWaveTime. During the pause it counts down with
        // real frame time for the OnGUI label.
        if ((Time.time - this.timeTillNextRound) > this.nextWaveTime)
        {
            this.seconds = this.nextWaveTime;
        }
        else if ((Time.time - this.timeTillNextRound) >= (this.nextWaveTime - this.nextWaveTime))
        {
            this.seconds -= 1f * Time.deltaTime;
        }
        // These achievement calls repeat every frame while the wave number matches.
        if (this.wave == 10)
        {
            this.achievementManagerScript.AProsper();
        }
        if (this.wave == 20)
        {
            this.achievementManagerScript.ARelentless();
        }
        if ((this.wave == 20) && (this.difficulty >= 4f))
        {
            this.achievementManagerScript.ALegendary();
        }
    }

    public virtual IEnumerator Spawn(float _spawnTime)
    {
        GameObject Enemy = null;
        // A spawn point is picked at random on every call, even if no enemy spawns this time.
        GameObject spawnLocation = this.spawnLocations[UnityEngine.Random.Range(0, this.spawnLocations.Length)];
        // An enemy spawns only if the living count is below both the on-screen cap and the wave
        // size, and the wave's quota is not yet used up.
        if (((this.enemysLeft < this.maxEnemiesOnScreen) && (this.enemySpawnedCount < this.maxEnemyCount)) && (this.enemysLeft < this.maxEnemyCount))
        {
            this.enemySpawnedCount = this.enemySpawnedCount + 1;
            if (this.enemyToSpawn != null)
            {
                Enemy = Instantiate(this.RandSpawn(), spawnLocation.transform.position, Quaternion.identity) as GameObject;
            }
            // Parenting to this object is what lets Update count living enemies.
            Enemy.transform.parent = this.transform;
            if (Enemy.GetComponent("AiSlicer"))
            {
                // Each enemy type gets a share of the current health value. For example, at 150 a
                // slicer gets about 111 and a dasher about 65. A zapper's hit points and maximum
                // are both set to the full 150.
                RuntimeServices.SetProperty(Enemy.GetComponent("AiSlicer"), "hitPoints", this.enemyToSpawnHealth / 1.35f);
                RuntimeServices.SetProperty(Enemy.GetComponent("AiSlicer"), "sprintChance", this.sprintChance);
            }
            if (Enemy.GetComponent("AiZapper_Attack"))
            {
                RuntimeServices.SetProperty(Enemy.GetComponent("AiZapper_Attack"), "hitPoints", this.enemyToSpawnHealth);
                RuntimeServices.SetProperty(Enemy.GetComponent("AiZapper_Attack"), "maximumHitPoints", this.enemyToSpawnHealth);
            }
            if (Enemy.GetComponent("AiDasher"))
            {
                RuntimeServices.SetProperty(Enemy.GetComponent("AiDasher"), "hitPoints", this.enemyToSpawnHealth / 2.3f);
            }
            this.audio.PlayOneShot(this.spawnSound);
        }
        yield return new WaitForSeconds(_spawnTime);
    }

    public virtual IEnumerator nextWave()
    {
        if (this.ready)
        {
            this.ready = false;
            this.DisplayWave();
            if (this.waveClearSound)
            {
                this.audio.PlayOneShot(this.waveClearSound);
            }
            this.timeTillNextRound = Time.time;
            yield return null;
            this.ready = true;
            // The pause between waves grows by one second per wave until it reaches 30.
            if (this.nextWaveTime < 30f)
            {
                this.nextWaveTime = this.nextWaveTime + 1f;
            }
            if ((this.wave > 17) && (this.maxEnemiesOnScreen < 24f))
            {
                this.maxEnemiesOnScreen = this.maxEnemiesOnScreen + 1f;
            }
            this.enemySpawnedCount = 0;
            // The wave number is raised before the checks below, so they and the formulas use the
            // new wave.
            this.wave = this.wave + 1;
            if ((this.wave == 5) && (this.enemyWave5 != null))
            {
                this.AddEnemy(this.enemyWave5);
            }
            if ((this.wave == 8) && (this.enemyWave8 != null))
            {
                this.AddEnemy(this.enemyWave8);
            }
            if ((this.wave == 12) && (this.enemyWave12 != null))
            {
                this.AddEnemy(this.enemyWave12);
            }
            if ((this.wave == 15) && (this.enemyWave15 != null))
            {
                this.AddEnemy(this.enemyWave15);
            }
            // Through wave 10 the wave size is round(0.0842w² + 1.954w), for example 4 at wave 2.
            // From wave 11 it is round(0.0842w² + 0.1954w + 22.05), giving 34 at wave 11. Health
            // grows by 100 per wave up to wave 10 and by 10% per wave after that.
            if (this.wave > 10)
            {
                this.enemyToSpawnHealth = this.enemyToSpawnHealth * 1.1f;
                this.maxEnemyCount = (int) Mathf.Round((0.0842f * Mathf.Pow(this.wave, 2f)) + (0.1954f * this.wave) + 22.05f);
            }
            else
            {
                this.enemyToSpawnHealth = this.enemyToSpawnHealth + 100f;
                this.maxEnemyCount = (int) Mathf.Round((0.0842f * Mathf.Pow(this.wave, 2f)) + ((0.1954f * this.wave) * 10f));
            }
            if (this.sprintChance < 50f)
            {
                this.sprintChance = this.sprintChance + 2.5f;
            }
            if (this.spawnTime < 2f)
            {
                this.spawnTime = 2f;
            }
            else
            {
                // This subtracts 1/16 second each wave, so 5 becomes 4.9375. Once the interval
                // falls below 2 it is reset to 2 on the next wave.
                this.spawnTime = this.spawnTime - (this.spawnTime / (this.spawnTime * 16f));
            }
        }
    }
}
