using System.Collections.Generic;
using GameData;

namespace XRoad
{
    /// <summary>
    /// Plays the phases of a level from the level bank, in order. A phase spawns its enemy
    /// instances and is cleared once no hostile is active; the next one begins after a short
    /// pause. After the last phase the game-over screen congratulates the players.
    /// </summary>
    public class Level
    {
        const string LevelName = "Level 1";

        /// <summary>
        /// Game seconds between a cleared phase and the next, for the last explosions to play.
        /// </summary>
        const float PhaseChangeDelay = 2.0f;

        string[] Phases;
        Dictionary<string, GamePhase> phaseMap;
        Dictionary<string, WeaponTemplate> weaponMap;

        /// <summary>
        /// -1 until the first Update starts the first phase.
        /// </summary>
        int PhaseIndex = -1;
        GamePhase CurrentPhase;
        List<Hostile> Hostiles = new List<Hostile>();
        bool Cleared;
        float PhaseChangeTime;
        bool Finished;

        /// <summary>
        /// The heroes of the game, kept so that Continue can bring back those that went down.
        /// </summary>
        MainCharacter[] Heroes = new MainCharacter[2];

        // Each tutorial shows once a game, with the first phase that needs it.
        bool RocketTutorialShown;
        bool ShieldTutorialShown;
        bool LieutenantTutorialShown;

        public void Initialize()
        {
            LevelBankContent levelBank = Actor.Game.ContentManager.Load<LevelBankContent>("Content/XML/levelbank");
            Phases = levelBank.Levels[LevelName].Phases;

            GamePhaseContent phaseBank = Actor.Game.ContentManager.Load<GamePhaseContent>("Content/XML/gamephasebank");
            phaseMap = phaseBank.GamePhases;

            WeaponBankContent weaponBank = Actor.Game.ContentManager.Load<WeaponBankContent>("Content/XML/weaponbank");
            weaponMap = weaponBank.Weapons;
        }

        public void Update(float dT)
        {
            if (Finished)
            {
                return;
            }

            if (PhaseIndex < 0)
            {
                PhaseIndex = 0;
                StartPhase();
                return;
            }

            // NoMoreHostiles is counted at the start of the frame, after the hostiles spawned in
            // the previous frame have joined the actors.
            if (!Cleared)
            {
                if (XRoadGame.NoMoreHostiles)
                {
                    // What is left of the phase goes: hostiles down or waiting to respawn are
                    // destroyed by their own update instead of coming back.
                    foreach (Hostile hostile in Hostiles)
                    {
                        hostile.MustRespawn = false;
                    }
                    XRoadGame.ScoreBoard.Proceed();
                    Cleared = true;
                    PhaseChangeTime = PhaseChangeDelay;
                }
                return;
            }

            PhaseChangeTime -= dT;
            if (PhaseChangeTime > 0)
            {
                return;
            }

            NextPhase();
        }

        /// <summary>
        /// The phase after the cleared one, or after the last the congratulations.
        /// </summary>
        void NextPhase()
        {
            ++PhaseIndex;
            if (PhaseIndex < Phases.Length)
            {
                StartPhase();
            }
            else
            {
                Finished = true;
                XRoadGame.ScreenManager.AddScreen(new GameOverScreen());
            }
        }

        void StartPhase()
        {
            CurrentPhase = phaseMap[Phases[PhaseIndex]];
            Cleared = false;

            BulletManager.Clear();
            RocketManager.Clear();
            ShieldManager.Clear();

            for (int i = 0; i < Heroes.Length; ++i)
            {
                if (Actor.MainChars[i] != null)
                {
                    Heroes[i] = Actor.MainChars[i];
                }
            }

            bool rockets = false;
            bool shield = false;
            bool lieutenant = false;
            Hostiles.Clear();
            foreach (EnemyInstance instance in CurrentPhase.Enemies)
            {
                Hostile hostile = Hostile.Factory(instance);
                // Bad data (an unknown template or weapon) gives no hostile.
                if (hostile == null)
                {
                    continue;
                }
                Hostiles.Add(hostile);

                shield |= hostile.OwnAShield;
                lieutenant |= hostile is Lieutenant;
                foreach (string weaponName in instance.Weaponry)
                {
                    rockets |= weaponMap[weaponName].Projectile == ProjectileType.Rocket;
                }
            }

            if (rockets && !RocketTutorialShown)
            {
                RocketTutorialShown = true;
                XRoadGame.ScreenManager.AddScreen(new TutorialRocketScreen());
            }
            if (shield && !ShieldTutorialShown)
            {
                ShieldTutorialShown = true;
                XRoadGame.ScreenManager.AddScreen(new TutorialShieldScreen());
            }
            if (lieutenant && !LieutenantTutorialShown)
            {
                LieutenantTutorialShown = true;
                XRoadGame.ScreenManager.AddScreen(new TutorialLieutenantScreen());
            }
        }

        /// <summary>
        /// The phase text, drawn under the score: the current phase's name, null before the first
        /// phase.
        /// </summary>
        public string GetString()
        {
            return CurrentPhase.Name;
        }

        /// <summary>
        /// False once the last phase is cleared: the game-over screen then congratulates.
        /// </summary>
        public bool CanContinue()
        {
            return !Finished;
        }

        /// <summary>
        /// After a game over: the heroes come back and the current phase is played again, or,
        /// when they went down in the pause after a cleared phase, the game goes on from there.
        /// None of the phase's pieces are left.
        /// </summary>
        public void Continue()
        {
            // Destroying a hostile that has already destroyed itself does nothing more.
            foreach (Hostile hostile in Hostiles)
            {
                hostile.Destroy();
            }
            FragmentManager.Clear();

            for (int i = 0; i < Heroes.Length; ++i)
            {
                if (Heroes[i] != null && Actor.MainChars[i] == null)
                {
                    Heroes[i].Reset();
                    Actor.MainChars[i] = Heroes[i];
                    Actor.ActorsToBeAdded.Add(Heroes[i]);
                }
            }

            if (Cleared)
            {
                NextPhase();
            }
            else
            {
                StartPhase();
            }
        }

        /// <summary>
        /// The phase text is drawn by the score board (GetString); the level has nothing of its
        /// own to draw in the world.
        /// </summary>
        public void Draw()
        {
        }
    }
}
