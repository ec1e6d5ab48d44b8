/*
 * Gun shop state for ItemTypes.SniperRifle; begin checks the sniper toggle after the base setup
 * has run.
 */
using UnityEngine;

public class SniperRifleGunsState : AbstractGunsState
{
    public SniperRifleGunsState()
    {
    }

    protected override ItemTypes Type
    {
        get { return ItemTypes.SniperRifle; }
    }

    public override void begin()
    {
        base.begin();
        _context.sniperRiftToggle.value = true;
    }
}
