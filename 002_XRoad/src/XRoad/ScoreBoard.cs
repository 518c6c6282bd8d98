/*
 * Game component that owns both players' PlayerScore objects. Update copies each main character's
 * hitpoints in and ticks the combo timers. Draw renders player 0 always, player 1 only in
 * two-player mode, and the level string when there is one. Reset, Proceed and AddPoints pass
 * straight through to the scores.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameData;

namespace XRoad
{
    public class ScoreBoard : DrawableGameComponent
    {
        PlayerScore[] playerScores = new PlayerScore[]
        {
            new PlayerScore(0),
            new PlayerScore(1)
        };

        public ScoreBoard(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
        }

        public void Reset()
        {
            playerScores[0].Reset();
            playerScores[1].Reset();
        }

        public void Proceed()
        {
            playerScores[0].Proceed();
            playerScores[1].Proceed();
        }

        public void AddPoints(int playerIndex, int points)
        {
            // playerIndex must be 0 or 1; any other value throws IndexOutOfRangeException.
            playerScores[playerIndex].AddPoints(points);
        }

        public override void Update(GameTime gameTime)
        {
            // A missing main character shows as 0 hitpoints.
            playerScores[0].Hitpoints = Actor.MainChars[0] != null ? Actor.MainChars[0].Hitpoints : 0;
            playerScores[1].Hitpoints = Actor.MainChars[1] != null ? Actor.MainChars[1].Hitpoints : 0;
            playerScores[0].Update();
            playerScores[1].Update();
        }

        public string GetScoreString(int Index)
        {
            // Uses the banked score, not the animated display value, so any combo pool still
            // pending is left out.
            return string.Format("Score: {0:000 000 000 000 000 000}", playerScores[Index].score);
        }

        public override void Draw(GameTime gameTime)
        {
            // PlayerScore.Draw calls the spriteBatch directly, so it must stay between this Begin
            // and End.
            Actor.Game.spriteBatch.Begin();

			playerScores[0].Draw(340, 60, Color.LightBlue);
            if (XRoadGame.bTwoPlayerMode)
            {
				playerScores[1].Draw(940, 60, Color.Red);
            }
			if (Actor.Level != null)
			{
				string s = Actor.Level.GetString();
				if (s != null)
				{	
					Actor.Game.spriteBatch.DrawString(Actor.Game.GameFont, s, new Vector2(640, 660), Color.White);
				}
			}
            Actor.Game.spriteBatch.End();
        }
    }
}
