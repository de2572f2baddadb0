/*
 * Shows or hides the plane's attachment objects and swaps its skin textures. updateVisuals reads
 * weapon, armor and shield levels from PlayerManager and toggles the matching GameObject groups.
 * Each weapon group is all or nothing, armor tiers stack cumulatively, and only the highest shield
 * tier reached stays visible. updateSkin puts the texture at one index from each texture array
 * onto its material, so every array used there must be longer than that index.
 */
using UnityEngine;

public class PlaneCustomVisual : MonoBehaviour {

	public GameObject[] WeaponA;
	public GameObject[] WeaponB;
	public GameObject[] WeaponC;
	public GameObject[] ArmorLevel1;
	public GameObject[] ArmorLevel2;
	public GameObject[] ArmorLevel3;
	public GameObject[] Shield1;
	public GameObject[] Shield2;
	public GameObject[] Shield3;

	public Material WeaponAMat;
	public Material WeaponBMat;
	public Material WeaponCMat;
	public Material ShieldA;
	public Material Body;
	public Material FrontSideArmor;
	public Material BackSideArmor;
	public Material CenterArmor;
	public Material CenterSideArmor;
	public Material WingShield;
	public Material Booster;
	public Material SideBullet;
	public Material SmallWingArmor;
	public Material TopBullet;

	public Texture[] WeaponATex;
	public Texture[] WeaponBTex;
	public Texture[] WeaponCTex;
	public Texture[] ShieldATex;
	public Texture[] BodyTex;
	public Texture[] GlassTex;
	public Texture[] FrontSideArmorTex;
	public Texture[] BackSideArmorTex;
	public Texture[] CenterArmorTex;
	public Texture[] CenterSideArmorTex;
	public Texture[] WingShieldTex;
	public Texture[] BoosterTex;
	public Texture[] SideBulletTex;
	public Texture[] SmallWingArmorTex;
	public Texture[] TopBulletTex;

	public void updateVisuals()
	{
		setWeaponVisible(PlayerManager.GetWeaponALvl(), WeaponA);
		setWeaponVisible(PlayerManager.GetWeaponBLvl(), WeaponB);
		setWeaponVisible(PlayerManager.GetWeaponCLvl(), WeaponC);
		// Tiers are passed lowest first, and the tier limits below depend on that order.
		setArmorVisible(PlayerManager.GetArmorLvl(), PlayerManager.GetArmorMaxUpgradeLevel(), new GameObject[][] { ArmorLevel1, ArmorLevel2, ArmorLevel3 });
		setShieldVisible(PlayerManager.GetShieldLvl(), PlayerManager.GetShieldMaxUpgradeLevel(), new GameObject[][] { Shield1, Shield2, Shield3 });
	}

	public void updateVisualsWeaponTemp()
	{
	}

	public void updateVisualsArmorTemp()
	{
	}

	public void updateSkin(int _setIdx)
	{
		WeaponAMat.mainTexture = WeaponATex[_setIdx];
		WeaponBMat.mainTexture = WeaponBTex[_setIdx];
		WeaponCMat.mainTexture = WeaponCTex[_setIdx];

		ShieldA.mainTexture = ShieldATex[_setIdx];
		Body.mainTexture = BodyTex[_setIdx];
		FrontSideArmor.mainTexture = FrontSideArmorTex[_setIdx];
		BackSideArmor.mainTexture = BackSideArmorTex[_setIdx];
		CenterArmor.mainTexture = CenterArmorTex[_setIdx];
		CenterSideArmor.mainTexture = CenterSideArmorTex[_setIdx];
		WingShield.mainTexture = WingShieldTex[_setIdx];
		Booster.mainTexture = BoosterTex[_setIdx];
		SideBullet.mainTexture = SideBulletTex[_setIdx];
		SmallWingArmor.mainTexture = SmallWingArmorTex[_setIdx];
		TopBullet.mainTexture = TopBulletTex[_setIdx];
	}

	private void setSkinEnabled(int _skinA, int _skinB)
	{

	}

	private void setArmorVisible(int _lvl, int _maxLvl, GameObject[][] _item)
	{
		// Each tier spans _maxLvl / tier count levels, with the remainder dropped. For example,
		// max 9 over three tiers gives 3, so tier i is reached once _lvl exceeds i*3, at 1, 4 and
		// 7. If _maxLvl is below the tier count, every limit becomes 0.
		int itemMaxLevel = _maxLvl / _item.Length;

		// Levels 0 and 1 hide every armor tier. Above that, tiers accumulate, so lower tiers stay
		// on alongside higher ones.
		if(_lvl > 1)
		{
			for(int i = 0; i < _item.Length; ++i)
			{
				int lvlLimit = i * itemMaxLevel;

				if(_lvl > lvlLimit)
				{
					for(int j = 0; j < _item[i].Length; ++j)
					{
						_item[i][j].SetActive(true);
					}
				}
				else
				{
					for(int j = 0; j < _item[i].Length; ++j)
					{
						_item[i][j].SetActive(false);
					}
				}
			}
		}
		else
		{
			for(int i = 0; i < _item.Length; ++i)
			{
				for(int j = 0; j < _item[i].Length; ++j)
				{
					_item[i][j].SetActive(false);
				}
			}
		}
	}

	private void setShieldVisible(int _lvl, int _maxLvl, GameObject[][] _item)
	{
		int itemMaxLevel = _maxLvl / _item.Length;

		for(int i = 0; i < _item.Length; ++i)
		{
			// Walking upward, each reached tier hides the one before it, so only the highest
			// reached tier remains on. With max 9 and level 5, tier 0 turns on then off, tier 1
			// turns on, and tier 2 stays off. Level 0 hides all tiers.
			int lvlLimit = i * itemMaxLevel;

			if(_lvl > lvlLimit)
			{
				if(i > 0)
				{
					for(int j = 0; j < _item[i-1].Length; ++j)
					{
						_item[i-1][j].SetActive(false);
					}
				}

				for(int j = 0; j < _item[i].Length; ++j)
				{
					_item[i][j].SetActive(true);
				}
			}
			else
			{
				for(int j = 0; j < _item[i].Length; ++j)
				{
					_item[i][j].SetActive(false);	
				}
			}
		}
	}

	private void setWeaponVisible(int _lvl, GameObject[] _item)
	{
		// Any level above zero shows the whole group, and zero or below hides it.
		if(_lvl > 0)
		{
			for(int i = 0; i < _item.Length; ++i)
			{
				_item[i].SetActive(true);
			}
		}
		else
		{
			for(int i = 0; i < _item.Length; ++i)
			{
				_item[i].SetActive(false);
			}
		}
	}

	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
