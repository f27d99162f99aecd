/*
 * Handles touch firing of one or two guns, the aim texture, and a grenade that damages every
 * tagged enemy and shows a fading flash before a cooldown. Start sets the gun count and grenade
 * cooldown from PlayerPrefs and timed unlocks. Update turns touches in the right third of the
 * screen into StartShooting and StopShooting calls, fades the flash and counts the cooldown down,
 * and ThrowGrenade restarts that cooldown.
 */
using UnityEngine;
using System;

public class GunShooter : MonoBehaviour
{
    public Texture[] aimTextures;

    public GameObject aimObject;
    public GameObject[] GunsAll;

    /// <summary>
    /// Only slots 0 and 1 are filled, by TurnOnGun; guns holds how many are in use.
    /// </summary>
    private GameObject[] Guns = new GameObject[4];
    private bool Shooting;
    /// <summary>
    /// loopGun is the next gun to start and shootingCount how many have been started during the
    /// current touch.
    /// </summary>
    private int loopGun, lastindex;

    public Status player;
    public int guns;


    public AudioClip grenadeClip;
    private float time;
    public float flashTime = 2;
    public float flashAlphaChangeTime = 1.95f;
    private float flashElapsedTime = 2;
    private float grenadeTime;
    public GameObject flashObject;
    public float grenadeDistance = 30;
    public float flashAlpha = 1;
    private bool flash;
    public GameObject grenadeReadyText;
    public TextMesh grenadeText;
    private int shootingCount;

    void Start ()
    {
        TurnOnGun();
        // Without this clamp a longer fade window would make the first faded frame already dimmer
        // than flashAlpha.
        if (flashAlphaChangeTime > flashTime)
        {
            flashAlphaChangeTime = flashTime;
        }

        // Select aim type.
        aimObject.GetComponent<MeshRenderer>().materials[0].SetTexture(0, aimTextures[PlayerPrefs.GetInt("AimIndex", 2)]);

        // Cooldown in seconds: 60 by default, 30 when the Grenade pref is 1, otherwise 45 once the
        // GrenadeTime timer has elapsed.
        grenadeTime = 60;
        if (PlayerPrefs.GetInt("Grenade", 0) == 1)
        {
            grenadeTime = 30;
        }
        else if (Global.TimeElapsed("GrenadeTime"))
        {
            grenadeTime = 45;
        }
    }

    public void TurnOnGun()
    {
        Guns[0] = GunsAll[0];
        GunsAll[0].SetActive(true);
        guns = 1;
        // The second gun comes with the Gun pref, the elapsed GunTime timer or a running tutorial,
        // and its clip bar is shown too.
        if (PlayerPrefs.GetInt("Gun", 0) == 1 || Global.TimeElapsed("GunTime") || TutorialController.instance)
        {
            Guns[1] = GunsAll[1];
            GunsAll[1].SetActive(true);
            guns = 2;
            Guns[1].GetComponent<WeaponLauncher>().clipBar.gameObject.SetActive(true);
        }
    }

    public void Reload()
    {
        for (int i = 0; i < guns; ++i)
        {
            Guns[i].GetComponent<WeaponLauncher>().Reload();
        }
    }

    void Update()
    {
        bool shooting = false;
        for (int a = 0; a < Input.touchCount; a++)
        {            
            // Screen.width / 3 * 2 uses integer division, so on a 1080-pixel-wide screen touches
            // past x 720 fire; nothing fires until Global.loadOperation has finished.
            if (Input.GetTouch(a).position.x > Screen.width / 3 * 2 && Global.loadOperation.isDone)
            {                
                if (Input.GetTouch(a).phase == TouchPhase.Began ||
                    Input.GetTouch(a).phase == TouchPhase.Stationary ||
                    Input.GetTouch(a).phase == TouchPhase.Moved)
                {
                    shooting = true;
                }
            }
        }

        if (shooting)
        {
            // Starts one gun per frame while held: with two guns, gun 0 starts on the first frame
            // and gun 1 on the next, then nothing more until release.
            if (loopGun < guns && shootingCount < guns)
            {
                if (GunsAll[loopGun] != null)
                {
                    GunsAll[loopGun].GetComponent<WeaponLauncher>().StartShooting();                    
                }

                ++loopGun;
                ++shootingCount;
            }
        }
        else
        {
            // On release, stops every gun and resets the counters so the next touch starts again
            // from gun 0.
            if (shootingCount > 0)
            {
                shootingCount = 0;
                loopGun = 0;
                for (int j = 0; j < guns; j++)
                {
                    if (GunsAll[j] != null)
                    {
                        GunsAll[j].GetComponent<WeaponLauncher>().StopShooting();
                    }
                }
            }
        }

        if (flash)
        {
            flashElapsedTime -= Time.deltaTime;
            // Alpha fades linearly inside the fade window; with flashAlpha 1 and a 1.95 second
            // window, 0.975 seconds left gives alpha 0.5.
            if (flashElapsedTime < flashAlphaChangeTime)
            {
                Color col = flashObject.GetComponent<MeshRenderer>().materials[0].color;
                col.a = flashElapsedTime / flashAlphaChangeTime * flashAlpha;
                flashObject.GetComponent<MeshRenderer>().materials[0].color = col;
            }

            if (flashElapsedTime < 0)
            {
                flashObject.SetActive(false);
                flash = false;
            }
        }

        // time starts at 0, so the grenade is ready at first; after a throw it counts down and
        // shows as mm:ss, so 45 seconds reads 00:45.
        if (time > 0)
        {
            TimeSpan countServer = TimeSpan.FromSeconds(time);
            grenadeText.text = string.Format("{0:D2}:{1:D2}", countServer.Minutes, countServer.Seconds);
            time -= Time.deltaTime;
        }
        else
        {
            grenadeReadyText.SetActive(true);
            grenadeText.gameObject.SetActive(false);
        }
    }

    public void ThrowGrenade()
    {
        Debug.Log("ThrowGrenade, Global.pause = " + Global.pause);

        // During the tutorial grenades work only in the KillWave step, and never while paused.
        if ((TutorialController.instance && TutorialController.instance.state != TutorialController.TutorialState.KillWave) || 
            (Global.pause))
        {
            return;
        }
        
        if (time <= 0)
        {
            Debug.Log("ThrowGrenade2");
            SoundManager.Play(grenadeClip, 1);
            flash = true;
            flashElapsedTime = flashTime;
            flashObject.SetActive(true);
            Color col = flashObject.GetComponent<MeshRenderer>().materials[0].color;
            col.a = flashAlpha;
            flashObject.GetComponent<MeshRenderer>().materials[0].color = col;

            grenadeReadyText.SetActive(false);
            grenadeText.gameObject.SetActive(true);

            // Attack all enemies on the screen.
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            // Each enemy with a Status on itself or its children takes 500 damage with a zero
            // vector.
            foreach (GameObject enemy in enemies)
            {
                if (enemy.GetComponentInChildren<Status>())
                {
                    enemy.GetComponentInChildren<Status>().ApplyDamage(500, Vector3.zero);
                }
            }

            time = grenadeTime;
        }
        else
        {
            Debug.Log("ThrowGrenade, time = " + time);
        }
    }
}
