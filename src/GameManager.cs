using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A manager class responsible for handling switching between game states
/// </summary>
public class GameManager : Singleton<GameManager>
{

	public enum GameState { INITIALIZING, LOADING, MENU, MENU_SETTINGS, LEVEL_SELECT, CUSTOMIZE, SHOP, 
	INGAME, INGAME_SHOWING_COUNTDOWN, INGAME_PAUSE, INGAME_LEVEL_COMPLETE, INGAME_LEVEL_FAILED, INGAME_GAME_COMPLETE };

	private GameState previousGameState;
	private GameState currentGameState;
	/// <summary>
	/// The queue starts at LOADING, so the first SwitchToNextGameState moves there unless
	/// SetNextGameState ran before.
	/// </summary>
	private GameState nextGameState = GameState.LOADING;

	#region Variables

	/// <summary>
	/// Gets the old game state.
	/// </summary>
	/// <value>The old game state.</value>
	public GameState PreviousGameState
	{
		get { return previousGameState; }
	}

	/// <summary>
	/// Gets the current game state.
	/// </summary>
	/// <value>The current game state.</value>
	public GameState CurrentGameState
	{
		get { return currentGameState; }
	}

	/// <summary>
	/// Gets the game state in Queue.
	/// </summary>
	/// <value>The game state in Queue.</value>
	public GameState NextGameState
	{
		get { return nextGameState; }
	}
	#endregion

	#region Gamemanager initializer

	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// Initializes the game manager.
	/// </summary>
	public void Initialize()
	{
	}
	#endregion

	#region GameState Switchers

	/// <summary>
	/// Switches to selected game state.
	/// </summary>
	/// <param name="_selectedState">Selected state.</param>
	public void SwitchToSelectedGameState(GameState _selectedState)
	{
		// Switching to the same state still overwrites the previous state with it.
		previousGameState = currentGameState;
		currentGameState = _selectedState;
	}

	/// <summary>
	/// Sets the next game state.
	/// </summary>
	/// <param name="_nextInQueu">Next in queu.</param>
	public void SetNextGameState(GameState _nextInQueu)
	{
		// Only stores the state; nothing changes until SwitchToNextGameState.
		nextGameState = _nextInQueu;
	}

	/// <summary>
	/// Switches to the next game state.
	/// </summary>
	/// <param name="_nextInQueu">Next in queu.</param>
	public void SwitchToNextGameState(GameState _nextInQueu = 0)
	{

		previousGameState = currentGameState;
		currentGameState = nextGameState;
	}
	#endregion
}
