using System;
using BepInEx.Logging;
using HarmonyLib;

namespace RogueTowerOP
{
    /// <summary>Cada torre-figura de One Piece.</summary>
    public class TowerDef
    {
        public string Id, Name, Desc, BasePrefab;
        public Func<VoxelModel> Model, Pedestal;   // figura / peana propias (en voxeles)
        public int Extra, Target;                  // casillas extra, modo de disparo
        public float Rpm, Range;                   // velocidad, alcance
        public int Dmg;                            // ataque
        public int HpDmg, ArmorDmg, ShieldDmg;     // daño contra vida, armadura y escudo
        /// <summary>
        /// -1 is the default for every status, which unset fields keep.
        /// </summary>
        public float Bleed = -1, Burn = -1, Slow = -1, Mana = -1; // estatus
        public bool Cloud;
    }
}
