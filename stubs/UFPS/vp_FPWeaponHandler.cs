// Replacement for UFPS's vp_FPWeaponHandler (with the little of an inventory that the game asks of it): the player's weapons, one wielded at a time.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the player's root. The player's weapons (the vp_FPWeapons under it) are taken in name
/// order and numbered from 1; CurrentWeaponIndex is 0 while none is wielded. Wielding puts the
/// current weapon away (not wielded, its object off) and brings the new one in through each of
/// its components' Activate, with the SetWeapon activity holding fire for SetWeaponDuration.
/// SetNextWeapon wields the next weapon that the player holds after the current one, round the
/// list; SetWeaponByName wields the named one if held. A weapon named in ItemWeapons is held only
/// while the player has its item (AddItem, RemoveItem); the others are always held.
/// </summary>
public class vp_FPWeaponHandler : vp_Component
{
	public List<string> ItemWeapons = new List<string>();
	public float SetWeaponDuration = 0.3f;

	private List<vp_FPWeapon> m_Weapons;
	private int m_CurrentWeaponIndex;
	private readonly Dictionary<string, int> m_Items = new Dictionary<string, int>();

	private vp_FPPlayerEventHandler Player
	{
		get { return EventHandler as vp_FPPlayerEventHandler; }
	}

	protected override void Start()
	{
		base.Start();
		m_Weapons = new List<vp_FPWeapon>(Root.GetComponentsInChildren<vp_FPWeapon>(true));
		m_Weapons.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		foreach (vp_FPWeapon w in m_Weapons)
			PutAway(w);
	}

	protected virtual int OnValue_CurrentWeaponIndex
	{
		get { return m_CurrentWeaponIndex; }
	}

	protected virtual bool OnAttempt_SetNextWeapon()
	{
		if (m_Weapons == null)
			return false;
		for (int i = 1; i <= m_Weapons.Count; i++)
		{
			int index = (m_CurrentWeaponIndex + i - 1) % m_Weapons.Count + 1;
			if (index != m_CurrentWeaponIndex && Holds(m_Weapons[index - 1]))
			{
				Wield(index);
				return true;
			}
		}
		return false;
	}

	protected virtual bool OnAttempt_SetWeaponByName(string name)
	{
		int index = m_Weapons == null ? -1 : m_Weapons.FindIndex(w => w.name == name);
		if (index < 0 || !Holds(m_Weapons[index]))
			return false;
		if (index + 1 != m_CurrentWeaponIndex)
			Wield(index + 1);
		return true;
	}

	protected virtual bool OnAttempt_AddItem(string name, int count)
	{
		m_Items[name] = ItemCount(name) + count;
		return true;
	}

	protected virtual bool OnAttempt_RemoveItem(string name, int count)
	{
		if (ItemCount(name) < count)
			return false;
		m_Items[name] = ItemCount(name) - count;
		return true;
	}

	protected virtual void OnStart_SetWeapon()
	{
		Player.SetWeapon.AutoDuration = SetWeaponDuration;
	}

	private int ItemCount(string name)
	{
		int count;
		return m_Items.TryGetValue(name, out count) ? count : 0;
	}

	private bool Holds(vp_FPWeapon weapon)
	{
		return !ItemWeapons.Contains(weapon.name) || ItemCount(weapon.name) > 0;
	}

	private void Wield(int index)
	{
		if (m_CurrentWeaponIndex > 0)
			PutAway(m_Weapons[m_CurrentWeaponIndex - 1]);
		m_CurrentWeaponIndex = index;
		Player.SetWeapon.TryStart();
		vp_FPWeapon weapon = m_Weapons[index - 1];
		weapon.Wielded = true;
		foreach (vp_Component c in weapon.GetComponents<vp_Component>())
			c.Activate();
	}

	private static void PutAway(vp_FPWeapon weapon)
	{
		weapon.Wielded = false;
		weapon.gameObject.SetActive(false);
	}
}
