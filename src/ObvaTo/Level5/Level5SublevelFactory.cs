/*
 * Uses the base sublevel factory unchanged and adds no behavior of its own.
 */
using UnityEngine;
using ObvaTo.Utils;
using static ObvaTo.Utils.RandomMaterial;

namespace ObvaTo.Level5 {
    public class Level5SublevelFactory : AbstractSublevelFactory {
        
    }
}
