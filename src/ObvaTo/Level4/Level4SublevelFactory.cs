/*
 * Uses the base sublevel factory unchanged and adds no behavior of its own.
 */
using UnityEngine;
using ObvaTo.Utils;

namespace ObvaTo.Level4 {
    public class Level4SublevelFactory : AbstractSublevelFactory {

    }
}
