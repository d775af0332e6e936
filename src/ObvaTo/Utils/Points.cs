/*
 * Keeps the score for one GameController and writes it, together with the current sublevel, to the
 * score and level texts after every change. Shots remove points and popped balls add them.
 * Reaching zero ends the game as a loss.
 */
using UnityEngine.UI;

namespace ObvaTo.Utils
{
    public class Points
    {
        private int points;

        private GameController gameController;

        private Text scoreText;
        private Text levelText;

        public Points(GameController gameController, int startingPoints)
        {
            this.gameController = gameController;
            this.scoreText = gameController.scoreText;
            this.levelText = gameController.levelText;
            this.points = startingPoints;
            // The constructor already runs the zero check, so a starting score of 0 reports a loss
            // at once.
            this.Update();
        }

        public void addPoints(int points = 1)
        {
            this.points = this.points + points;
            this.Update();
        }

        public void removePoints(int points = 1)
        {
            this.points = this.points - points;
            this.Update();
        }

        public int getPoints()
        {
            return this.points;
        }

        private void Update()
        {
            // Only an exact zero reports a loss. The extra decrement moves the score to -1, so
            // updates while it stays negative do not report again; a later gain back to 0 would
            // report again.
            if (this.points == 0) {
                this.gameController.userLose();
                this.points--;
            }

            this.levelText.text = "Level: " + LevelSelectMngr.sublevel;
            // A negative internal score is shown as 0.
            this.scoreText.text = "Score: " + ((this.points < 0) ? 0 : this.points);
        }

    }
}
