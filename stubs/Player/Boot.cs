// Stand-in for the Unity player's boot scene and prefabs: the components the missing scenes hold, and the game server it talks to.
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Boot
    {
        private const string GAME_SCREEN = "Prefabs/Screens/GameScreen";
        private const string TUTORIAL_SCREEN = "Prefabs/Screens/InteractiveTutorialScreen";

        public static void StartServer()
        {
            GameServer.GameServerHost.Start(Resources.Load<Evrario.ServerSettings>("ServerSettings").baseURL,
                Path.Combine(Application.dataPath, "..", "stubs", "GameServer", "data"), Path.Combine(Application.persistentDataPath, "server"));
        }

        public static void Start()
        {
            // Screens first, so they start before their parts; CanvasWidget before OpponentManager, whose GameOver handler reads the score CanvasWidget stores.
            Engine.RegisterPrefab(GAME_SCREEN, typeof(GameScreen), typeof(CanvasWidget), typeof(DrawingArea), typeof(DrawingPencil), typeof(Ribbon),
                typeof(RobotGuesser), typeof(GameTimer), typeof(ScoreCounter), typeof(OpponentManager), typeof(AutoDrawingPlayer), typeof(AutoDrawingPlayer),
                typeof(AutoDrawingPlayer), typeof(TimeUp), typeof(Kangaroo), typeof(CorrectHand));
            Engine.RegisterInactive(GAME_SCREEN, typeof(TimeUp));
            // The tutorial's CanvasWidget has a game-screen field it never uses: an inactive one fills it, so no second screen runs.
            Engine.RegisterPrefab(TUTORIAL_SCREEN, typeof(InteractiveTutorialScreen), typeof(Ribbon), typeof(RobotGuesser), typeof(CanvasWidget),
                typeof(DrawingArea), typeof(DrawingPencil), typeof(GameScreen));
            Engine.RegisterInactive(TUTORIAL_SCREEN, typeof(GameScreen));
            Engine.RegisterPrefab("Prefabs/Screens/HomeScreen", typeof(HomeScreen), typeof(CurrencyButtons), typeof(DrawItXPBarHomeScreen),
                typeof(SubscriptionButton), typeof(CustomiseButton), typeof(GDPRPrivacyButton));
            Engine.RegisterPrefab("Prefabs/Screens/ResultsScreen", typeof(ResultsScreen), typeof(DrawItXPBarResultsScreen), typeof(UI.FillXPBarButton));

            foreach (Type type in new[] { typeof(DrawItSaveDataManager), typeof(DrawItServer), typeof(DrawItGameSettingsManager), typeof(DrawItSubscriptionManager),
                typeof(UI.ScreenManager), typeof(GameManager), typeof(DrawingDataParse), typeof(AndroidTensorFlowJavaConnector), typeof(WordsManager), typeof(Core.Bootstrap) })
            {
                Engine.Placeholder(type.Name).AddComponent(type);
            }
        }
    }
}
