/*
 * Adds 30 to the initial amount the base factory computes. Example: a base of 50 becomes 80.
 */
using UnityEngine;
using ObvaTo.Utils;
using static ObvaTo.Utils.RandomMaterial;

namespace ObvaTo.Level2 {
    public class Level2SublevelFactory : AbstractSublevelFactory {

        protected override void CalculateInitialAmount() {
            base.CalculateInitialAmount();
            this.initialAmount += 30;
        }
        
    }
}
