/*
 * A static hub of game events that any script can raise or subscribe to. Each Send method invokes
 * its event only when there are subscribers, so raising an event with no listeners does nothing.
 * Handlers run synchronously in subscription order on the caller's thread. Because static events
 * hold references to their handlers, subscribers remove themselves on destroy, as DrawingPencil
 * and GameTimer do. SendDrawGuessEvent is the only sender that does work of its own: it parses
 * guess JSON and renames some labels before passing the list on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// One recognition guess; Json.NET fills name and prob by matching JSON property names, without
/// regard to case.
/// </summary>
public class DrawingGuess
{
	public string name { get; set; }
	public float prob { get; set; }
}

public class GameEvents
{
    public static event Action StartedStroke;
	public static void SendStartedStrokeEvent()
	{
		// Invoking an event with no subscribers would throw a NullReferenceException, so every
		// sender checks for null first.
		if (StartedStroke != null)
		{
			StartedStroke();
		}
	}

	public static event Action FinishedStroke;
	public static void SendFinishedStrokeEvent()
	{
		if (FinishedStroke != null)
		{
			FinishedStroke();
		}
	}

    public static event Action<int> PlayerScoreGiven;
    public static void SendPlayerScoreGiven(int score)
    {
        if (PlayerScoreGiven != null)
        {
            PlayerScoreGiven(score);
        }
    }

    /// <summary>
    /// Passes the CustomerManager dialog type and the guess text through unchanged.
    /// </summary>
    public static event Action<CustomerManager.DIALOG_TYPE, string> ChangedEvaluation;
	public static void SendChangedEvaluationEvent(CustomerManager.DIALOG_TYPE evaluation, string guess)
	{
		if (ChangedEvaluation != null)
		{
			ChangedEvaluation(evaluation, guess);
		}
    }

    /// <summary>
    /// Carries the new price and a perfect flag exactly as the caller gives them.
    /// </summary>
    public static event Action<int, bool> ChangedOffer;
    public static void SendChangedOfferEvent(int newPrice, bool perfect)
    {
        if (ChangedOffer != null)
        {
            ChangedOffer(newPrice, perfect);
        }
    }

    /// <summary>
    /// Raised by SendCustomerGreetingsEvent, whose name differs from the event's.
    /// </summary>
    public static event Action CustomerFinishedgreetings;
    public static void SendCustomerGreetingsEvent()
    {
        if (CustomerFinishedgreetings != null)
        {
            CustomerFinishedgreetings();
        }
    }

    public static event Action CustomerFinishedFarewell;
    public static void SendCustomerFinishedFarewellEvent()
    {
        if (CustomerFinishedFarewell != null)
        {
            CustomerFinishedFarewell();
        }
    }

    public static event Action PicturePurchased;
    public static void SendPicturePurchasedEvent()
    {
        if (PicturePurchased != null)
        {
            PicturePurchased();
        }
    }

    public static event Action LoadFinished;
    public static void SendLoadFinished()
    {
        if (LoadFinished != null)
        {
            LoadFinished();
        }
    }

    public static event Action<List<DrawingGuess>> DrawGuess;
    public static void SendDrawGuessEvent(string drawGuesses)
	{
		if (DrawGuess != null)
        {
            // The JSON is parsed only when a listener exists, so malformed input throws only then;
            // an example input is [{"name":"van","prob":0.8}].
            List<DrawingGuess> DrawingGuessList = JsonConvert.DeserializeObject<List<DrawingGuess>> (drawGuesses);
            foreach(DrawingGuess drawingGuess in DrawingGuessList)
            {
                // Renames labels to the words the game uses; "van" and "pickup truck" both become
                // "truck", so the list can then hold two entries named truck, and names not listed
                // pass through unchanged.
                switch (drawingGuess.name)
                {
                    case "birthday cake":
                        drawingGuess.name = "cake";
                        break;
                    case "face":
                        drawingGuess.name = "smiley face";
                        break;
                    case "coffee cup":
                        drawingGuess.name = "cup";
                        break;
                    case "hurricane":
                        drawingGuess.name = "tornado";
                        break;
                    case "van":
                        drawingGuess.name = "truck";
                        break;
                    case "pickup truck":
                        drawingGuess.name = "truck";
                        break;
                    default:
                        break;
                }
            }

            // Every handler receives this same list instance, so a change made by one handler is
            // seen by later ones.
            DrawGuess(DrawingGuessList);
		}
    }

    /// <summary>
    /// Carries a flag that turns drawing on or off for listeners.
    /// </summary>
    public static event Action<bool> EnableDrawing;
    public static void SendEnableDrawingEvent(bool enableDrawing)
    {
        if (EnableDrawing != null)
        {
            EnableDrawing(enableDrawing);
        }
    }

    #region LEVELS
    /// <summary>
    /// If user completes the set
    /// </summary>
    public delegate void LevelCompleteDelegate();
	public static event LevelCompleteDelegate LevelComplete;

	/// <summary>
	/// Sends the message to all components that the level is completed.
	/// </summary>
	public static void SendLevelComplete()
	{
		// Events declared with custom delegates follow the same null-check pattern as the Action
		// events above.
		if (LevelComplete != null)
			LevelComplete();
	}
	#endregion

	#region GAMEOVER
	/// <summary>
	/// If player's time has finished
	/// </summary>
	public delegate void GameOverDelegate();
	public static event GameOverDelegate GameOver;

	/// <summary>
	/// Sends the game over event.
	/// </summary>
	public static void SendGameOver()
	{
		// GameTimer raises this event when its countdown animation finishes.
		if (GameOver != null)
			GameOver();
	}
	#endregion

	#region RESTART
	/// <summary>
	/// The restart delegate.
	/// </summary>
	public delegate void RestartDelegate();
	/// <summary>
	/// The restart game.
	/// </summary>
	public static event RestartDelegate RestartGame;

	/// <summary>
	/// Restarts the game.
	/// </summary>
	public static void SendRestartGame()
	{
		if (RestartGame != null)
			RestartGame();
	}
	#endregion

	#region GAMESTART
	/// <summary>
	/// The game start delegate.
	/// </summary>
	public delegate void GameStartedDelegate();
	/// <summary>
	/// The game started event.
	/// </summary>
	public static event GameStartedDelegate GameStarted;

	/// <summary>
	/// Sends the game started event.
	/// </summary>
	public static void SendGameStarted()
	{
		// GameTimer subscribes to this event to reset and start its countdown.
		if (GameStarted != null)
			GameStarted();
	}
	#endregion

	#region SKIPWORD
	/// <summary>
	/// The trigger skip word delegate.
	/// </summary>
	public delegate void TriggerSkipWordDelegate();
	/// <summary>
	/// The trigger skip word event.
	/// </summary>
	public static event TriggerSkipWordDelegate TriggerSkipWord;

	/// <summary>
	/// Sends the trigger skip word event.
	/// </summary>
	public static void SendTriggerSkipWordStarted()
	{
		if (TriggerSkipWord != null)
			TriggerSkipWord();
    }
    #endregion

    #region NEXTWORD
    /// <summary>
    /// The next word started delegate.
    /// </summary>
    public delegate void NextWordStartedDelegate();
    /// <summary>
    /// The next word started event.
    /// </summary>
    public static event NextWordStartedDelegate NextWordStarted;

    /// <summary>
    /// Sends the next word started event.
    /// </summary>
    public static void SendNextWordStartedStarted()
    {
        if (NextWordStarted != null)
            NextWordStarted();
    }
    #endregion
    #region ROBOTSAYS
    /// <summary>
    /// The robot says delegate.
    /// </summary>
    public delegate void RobotSaysDelegate(string guess);
    /// <summary>
    /// The robot says event.
    /// </summary>
    public static event RobotSaysDelegate RobotSays;

    /// <summary>
    /// Sends the robot says event.
    /// </summary>
    public static void SendRobotSaysStarted(string guess)
    {
        // Passes the guess text to every listener.
        if (RobotSays != null)
            RobotSays(guess);
    }
    #endregion
    #region CORRECTGUESS
    /// <summary>
    /// The correct guess delegate.
    /// </summary>
    public delegate void CorrectGuessDelegate();
	/// <summary>
	/// The correct guess event.
	/// </summary>
	public static event CorrectGuessDelegate CorrectGuess;

	/// <summary>
	/// Sends the correct guess event.
	/// </summary>
	public static void SendCorrectGuessEvent()
	{
		// Carries no data; listeners such as DrawingPencil.CorrectGuessHidePencil must be wired up
		// elsewhere.
		if (CorrectGuess != null)
			CorrectGuess();
	}

    public delegate void IncorrectGuessDelegate();
    public static event IncorrectGuessDelegate IncorrectGuess;

    /// <summary>
    /// The counterpart of SendCorrectGuessEvent, with the same null guard.
    /// </summary>
    public static void SendIncorrectGuessEvent()
    {
        if (IncorrectGuess != null)
            IncorrectGuess();
    }
    #endregion

    #region SKIP
    /// <summary>
    /// The skip pressed delegate.
    /// </summary>
    public delegate void SkipPressedDelegate();
	public static event SkipPressedDelegate SkipPressed;

	/// <summary>
	/// Sends the skip pressed.
	/// </summary>
	public static void SendSkipPressed()
	{
		// Raises SkipPressed with no arguments.
		if (SkipPressed != null)
			SkipPressed();
	}
	#endregion

	#region CLEAR
	/// <summary>
	/// The clear pressed delegate.
	/// </summary>
	public delegate void ClearPressedDelegate();
	public static event ClearPressedDelegate ClearPressed;

	/// <summary>
	/// Sends the clear pressed event.
	/// </summary>
	public static void SendClearPressed()
	{
		// Raises ClearPressed with no arguments.
		if (ClearPressed != null)
			ClearPressed();
	}
	#endregion

	#region CLEARRIBBON
	/// <summary>
	/// The clear ribbon delegate.
	/// </summary>
	public delegate void ClearRibbonDelegate();
	public static event ClearRibbonDelegate ClearRibbon;

	/// <summary>
	/// Sends the clear ribbon event.
	/// </summary>
	public static void SendClearRibbon()
	{
		// Raises ClearRibbon with no arguments.
		if (ClearRibbon != null)
			ClearRibbon();
	}
	#endregion
}
