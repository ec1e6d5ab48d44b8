/*
 * Gun shop state for ItemTypes.SecondaryGun; begin checks the secondary toggle after the base
 * setup has run.
 */
using UnityEngine;

public class SecondaryGunsState : AbstractGunsState
{
    public SecondaryGunsState()
    {
    }

    protected override ItemTypes Type
    {
        get { return ItemTypes.SecondaryGun; }
    }

    public override void begin()
    {
        base.begin();
        _context.secondaryToggle.value = true;
    }
}
