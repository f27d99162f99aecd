using UnityEngine;

/// <summary>
/// A player gun: while shooting it fires its bullet prefab along its forward at fireRate, one
/// round from the clip a shot, and reloads when the clip is empty.
/// </summary>
public class WeaponLauncher : MonoBehaviour
{
	public GameObject bullet;
	public float fireRate = 0.1f;
	public float bulletSpeed = 100;
	public int clipSize = 30;
	public float reloadTime = 1.5f;
	public ClipBar clipBar;
	public AudioClip shotSound;

	private int ammo;
	private bool shooting;
	private float nextShot;

	void Start()
	{
		Reload();
	}

	public void StartShooting()
	{
		shooting = true;
	}

	public void StopShooting()
	{
		shooting = false;
	}

	public void Reload()
	{
		CancelInvoke("Reload");
		ammo = clipSize;
		ShowClip();
	}

	void Update()
	{
		nextShot -= Time.deltaTime;
		if (!shooting || ammo <= 0 || nextShot > 0)
			return;

		nextShot = fireRate;
		GameObject shot = (GameObject)Instantiate(bullet, transform.position, transform.rotation);
		shot.GetComponent<Rigidbody>().velocity = transform.forward * bulletSpeed;
		SoundManager.Play(shotSound);
		--ammo;
		ShowClip();
		// An empty clip refills after reloadTime.
		if (ammo <= 0)
			Invoke("Reload", reloadTime);
	}

	private void ShowClip()
	{
		if (clipBar)
			clipBar.SetValue(ammo, (float)ammo / clipSize);
	}
}
