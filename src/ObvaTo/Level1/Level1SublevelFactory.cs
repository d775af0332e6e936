/*
 * Uses the base sublevel factory unchanged and adds no behavior of its own.
 */
using UnityEngine;
using ObvaTo.Utils;

namespace ObvaTo.Level1 {
    public class Level1SublevelFactory : AbstractSublevelFactory {

    }
}
