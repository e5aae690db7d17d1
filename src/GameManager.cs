/*
 * Runs the match as a timed state machine: WaitingToStart for 1 second, CountdownToStart for 3,
 * GameBegin for 60, then GameOver. OnStateChanged is raised at each step. Update counts the
 * current state's timer down by Time.deltaTime and moves on once it drops below zero. Pause is a
 * toggle driven by the player's OnGamePause event. It freezes time, swaps between GameBegin and
 * GamePause, and announces this through its own OnGamePause event rather than OnStateChanged.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum State
    {
        WaitingToStart,
        CountdownToStart,
        GameBegin,
        GamePause,
        GameOver
    }

    public class OnStateChangedArgs : System.EventArgs
    {
        public State newState;
    }
    
    // 等待开始阶段
    private float waitingToStartTimer = 1f;

    // 准备阶段
    private float countdownToStartTimer = 3f;

    // 游戏阶段
    private float gameBeginTimer = 60f;

    private State appState;
    
    public static GameManager Instance { get; private set; }
    public event System.EventHandler<OnStateChangedArgs> OnStateChanged;
    public event  System.EventHandler OnGamePause;


    private void Awake()
    {
        // Instance and the first state are set in Awake so that other scripts can subscribe and
        // query the state from their Start.
        Instance = this;
        appState = State.WaitingToStart;
    }

    private void Start()
    {
        // Needs Player.Instance to be set before this Start runs.
        Player.Instance.OnGamePause += GamePause;
    }

    private void Update()
    {
        CheckState();
    }


    // 状态流程化
    private void CheckState()
    {
        // GameOver has no case, so once it is reached the timers stop and the state stays fixed
        // for the rest of the scene.
        switch (appState)
        {
            case State.WaitingToStart:
                waitingToStartTimer -= Time.deltaTime;
                // Strictly below zero, so the 1-second wait ends on the first frame after a full
                // second has passed.
                if (waitingToStartTimer < 0)
                {
                    appState = State.CountdownToStart;
                    OnStateChanged?.Invoke(this, new OnStateChangedArgs { newState = appState });
                }
                break;
            
            case State.CountdownToStart:
                countdownToStartTimer -= Time.deltaTime;
                if (countdownToStartTimer < 0)
                {
                    appState = State.GameBegin;
                    OnStateChanged?.Invoke(this, new OnStateChangedArgs { newState = appState });
                }

                break;
            
            case State.GameBegin:
                gameBeginTimer -= Time.deltaTime;
                if (gameBeginTimer < 0)
                {
                    appState = State.GameOver;
                    OnStateChanged?.Invoke(this, new OnStateChangedArgs { newState = appState });
                }
                break;
            
            // The game timer is not decremented while paused; with timeScale at 0, deltaTime is 0
            // as well.
            case State.GamePause:
                break;
        }
    }

    public bool IsCountdownToStart()
    {
        return appState == State.CountdownToStart;
    }

    public bool IsGameBegin()
    {
        return appState == State.GameBegin;
    }

    public bool IsGamePause()
    {
        return appState == State.GamePause;
    }

    public bool IsGameOver()
    {
        return appState == State.GameOver;
    }

    public float GetCountdownToStartTimer()
    {
        return countdownToStartTimer;
    }

    public float GetGameBeginTimer()
    {
        return gameBeginTimer;
    }

    public void GamePause(object sender, System.EventArgs e)
    {
        // Acts as a toggle: a press during GameBegin pauses and a press during GamePause resumes.
        // In any other state the press is ignored, so the countdown and game over cannot be
        // paused.
        if (appState == State.GameBegin)
        {
            // A timeScale of 0 makes Time.deltaTime 0, which also freezes other deltaTime-driven
            // logic such as DeliveryManager's spawn timer.
            Time.timeScale = 0f;
            appState = State.GamePause;
            OnGamePause?.Invoke(this, System.EventArgs.Empty);
        }else if (appState == State.GamePause)
        {
            Time.timeScale = 1f;
            appState = State.GameBegin;
            OnGamePause?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
