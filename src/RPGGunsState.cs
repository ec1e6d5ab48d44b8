/*
 * Gun shop state for ItemTypes.RPG; begin checks the RPG toggle after the base setup has run.
 */
using UnityEngine;

public class RPGGunsState : AbstractGunsState 
{
    public RPGGunsState()
    {
    }

    public override void begin()
    {
        base.begin();
        _context.rpgToggle.value = true;
    }

    protected override ItemTypes Type
    {
        get { return ItemTypes.RPG; }
    }
}
