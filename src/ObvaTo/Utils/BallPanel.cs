/*
 * Shows the colours of the next three shots on three UI images. The images are refreshed every
 * frame from RandomMaterial.FindNextMaterialCode at offsets 0, 1 and 2.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObvaTo.Utils
{
    public class BallPanel : MonoBehaviour
    {
        public Image firstBall;
        public Image secondBall;
        public Image thirdBall;
        public Sprite circleStripes;

        void Start()
        {
            this.UpdateAllBallColors();
        }

        /// <summary>
        /// The images are polled every frame because nothing here is notified when the upcoming
        /// colours change.
        /// </summary>
        void Update()
        {
            this.UpdateAllBallColors();
        }

        private void UpdateAllBallColors()
        {
            // Previews the next three shot colours; only the first shows stripes for codes from
            // TRed upward.
            var color = RandomMaterial.FindNextMaterialCode(0);
            this.firstBall.GetComponent<CanvasRenderer>().SetColor(RandomMaterial.GetColorByMaterialCode(color));
            if (color >= RandomMaterial.MaterialCode.TRed)
            {
                this.firstBall.GetComponent<Image>().overrideSprite = this.circleStripes;
            }
            else
            {
                // Clearing the override restores the Image's own sprite; otherwise the stripes
                // would stay after a striped colour has passed.
                this.firstBall.GetComponent<Image>().overrideSprite = null;
            }

            color = RandomMaterial.FindNextMaterialCode(1);
            this.secondBall.GetComponent<CanvasRenderer>().SetColor(RandomMaterial.GetColorByMaterialCode(color));

            color = RandomMaterial.FindNextMaterialCode(2);
            this.thirdBall.GetComponent<CanvasRenderer>().SetColor(RandomMaterial.GetColorByMaterialCode(color));
        }
    }
}
