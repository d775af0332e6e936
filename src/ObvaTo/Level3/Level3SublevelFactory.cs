/*
 * Divides the base initial amount by five, then adds 20. Example: a base of 100 gives 40.
 */
using UnityEngine;
using ObvaTo.Utils;
using static ObvaTo.Utils.RandomMaterial;

namespace ObvaTo.Level3 {
    public class Level3SublevelFactory : AbstractSublevelFactory {

        protected override void CalculateInitialAmount() {
            base.CalculateInitialAmount();
            this.initialAmount /= 5;
            this.initialAmount += 20;
        }
        
    }
}
