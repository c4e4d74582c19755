using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

// Logic for shape generation, detection for successful completion, etc.
public class ShapeGenerator : MonoBehaviour
{
    // Different States of the game
    public enum GameState
    {
        Init = 0,
        CreateShape,
        ShowShape,
        PlayerSelect,
        EndGame
    }

    // Game modes used for streak incrementing
    public enum StreakMode
    {
        Round = 0,
        ShapeCount
    }

    // List of shapes to select from
    public GameObject[] shapeList;

    // Vars for game functionality.
    public int playNumber;

    //Time given to the player to look at the shape
    public float learnTimer;

    // Current state of the game
    public GameState currentState;

    // Tracks how many shapes have been correctly selected.
    public int correctShapesSelected;

    // Holds the sprites pulled from the Shapes folder in resources
    public Sprite[] shapeSprites;

    // True when generating a round of new shapes
    public bool newRound;

    // Used to calculate grid size and offset of screen, can be removed
    private float gridWidth;
    private float gridOffset;
    private Vector2 gridCenter;

    // Can be removed, adds randomization to the start position. For development purposes
    public bool randomColor;
    public bool randomRotation;
    public bool randomSpinning;
    // Can be removed. For development purposes
    public bool enableDrifting;
    public PhysicsMaterial2D physicsMaterial;
    // Shifts the color of the shape from Start Color to Black and then back again.
    public bool enableShiftingColors;
    // Changes the scale of the shapes
    public bool randomScale;

    // Sounds for successful shape selection and unsuccessful attempts
    public AudioClip rightSound;
    public AudioClip wrongSound;
    public AudioClip addLifeSound;
    private AudioSource audioSource;

    // Holds the max time limit for shape selection and also keeps track 
    //     of the current time remaining.
    public float timer;

    // Development
    // Text used to display the current minimum scale
    public UnityEngine.UI.Text timerDevText;

    // Players health, game over if health reaches zero
    public float health;

    // Bar used to represent Remaining Time, scaled out of 1 instead of timeLimit.
    public PixelBarGUI timerGUI;

    // Development
    // Display for % of attempted shapes selected
    public UnityEngine.UI.Text devText;

    // GUI references for score and lives, updated on method calls
    public GameObject score;
    public GameObject lives;

    // Development
    // GUI for the current round
    public UnityEngine.UI.Text roundGUI;
    // GUI used to display the current streak and best streak
    public UnityEngine.UI.Text streakGUI;

    // Game Objects to enable/disable Canvases
    public GameObject gameCanvas;
    public GameObject gameOverCanvas;
    public GameObject pauseGameCanvas;

    // Minimum speed at which the player can select shapes
    public float reactionSpeed;
    // If correct shapes selected > 0 && < correctShapesToShow, shifts the ratio between 
    //     correct shapes and possible time consumed for a round negatively.
    public int clicks;

    // Counter for the current game streak
    public int streak;
    // Best game streak achieved at the end of the session (Also in PlayerPrefs)
    public int streakBest;
    // Enum used to define what determines a successful streak
    public StreakMode streakMode;

    // Bool to hold pause state
    public bool pause;

    // Bool used to stop checks for round end and progress game when round timer runs out
    public bool roundOver;

    // End game stat tracking
    public bool lastRoundLost;

    // Experimental
    public bool automatedProgression;
    public bool progressionThisRound;
    private ArrayList progressionList;

    // 1x1 image used to make the preview image for the chosen shape blank
    public Sprite blankSprite;

    // Current round number
    public int round = 1;
    // The time shapes are visible to the user
    public float learnTime = 2f;

    // Used to store shapes that don't become the answer. 
    //     Likely moved inside method after testing
    private ArrayList decoyShapeList = new ArrayList();

    // Number of correct shapes and the GameObjects for correct shapes
    public int correctShapesToShow = 1;
    private ArrayList correctShapeList = new ArrayList();
    // Holds the names of the shapes
    private ArrayList correctShapeNameList = new ArrayList();
    private ArrayList correctShapePositions = new ArrayList();

    // Total shapes shown for a round. Used to calculate grid size.
    public int shapesToShow = 3;
    // Holds all shapes. Necessary for ending a round
    public ArrayList activeShapes = new ArrayList();

    // Starting speed used to modify round speed automatically
    public float roundSpeedMod = 0.0005f;

    // Min/max spin speed, determines how quickly a shape will spin
    public float minSpinSpeed = -10f;
    public float maxSpinSpeed = 10f;

    // Defines the maximum speed at which a shape will drift around the screen
    public float maxDriftSpeed = 100f;

    // The min and max speed at which a shape will shift colors. 
    //     Zero results in no color change
    public float minColorShiftSpeed = -10f;
    public float maxColorShiftSpeed = 10f;
    // Holds the speed at which the color shifts
    public float colorShiftSpeed = 1f;
    // Holds the minimum and maximum scale modifier for shapes
    public float minScale = 0.25f;
    public float maxScale = 1f;

    // Time limit for selecting a shape combination for a round
    public float timeLimit = 5f;
    // Two minimum time thresholds are used to limit when time should stop being decreased based on
    //     automatic progression
    public float minTimeLimitOneTwoShape = 2f;
    public float minTimeLimitThreePlusShape = 3.5f;

    // Max health for the game, any increase in precious health will be limited to this value
    public float maxHealth = 3f;

    // Hashtable used to store data about the game and player selections.
    private Hashtable gameLog = new Hashtable();

    // Rates at which shapes fade in and out for preview and actual gameplay.
    public float previewFadeInSpeed = 1f;
    public float previewFadeOutSpeed = 1f;
    public float gameFadeInSpeed = 1f;
    public float gameFadeOutSpeed = 1f;

    // Used to increment current health after hitting a streak milestone
    // Can be repurposed as a difficulty progression marker.
    public int streakReward = 50;

    // Controls how often a round will progress with automatedProgression enabled
    public int roundsBetweenProgression = 5;
    // How many rounds will experience no difficulty change
    public int nullProgression = 5;

    // Aspect ratio of the screen (width divided by height). Used to offset difficulty.
    // The higher the number, the wider the screen.
    private float aspectRatio = 1f;
    // The divisor of the screen
    private float aspectMultiplier = 1f;

    void Start()
    {
        // Loads all available shapes in the Sprites/Shapes folder into the shapeSprites array
        shapeSprites = Resources.LoadAll<Sprite>("Sprites/Shapes");

        // References the AudioSource
        audioSource = gameObject.GetComponent<AudioSource>();

        // Retrieves player's best streak
        streakBest = PlayerPrefs.GetInt("StreakBest");

        // Defines the default progression list
        progressionList = new ArrayList() { 1, 2, 3, 4 };
        // Adds any extra "progressionless" rounds
        for (int i = 0; i < nullProgression; i++)
        {
            progressionList.Add(5 + i);
        }

        // Calculates the aspect ratio of the screen and modify difficulty accordingly.
        aspectRatio = (float)Screen.width / Screen.height;

        // Scales difficulty for ratios of 3:4 and wider
        if (aspectRatio >= (3f / 4f))
        {
            aspectMultiplier = .7f;
        }
        else if (aspectRatio > (3f / 5f))
        {
            // Scales between 3:4 and 3:5
            aspectMultiplier = .8f;
        }

        if (Debug.isDebugBuild)
            Debug.Log("Aspect Ratio: " + aspectRatio);

        ResetGame();
    }

    /// <summary>
    /// Gets the sprite for a shape based on the shape name
    /// </summary>
    /// <param name="shapeName">Name of the shape being looked up</param>
    /// <returns></returns>
    Sprite GetShapeImage(string shapeName)
    {
        for (int i = 0; i < shapeSprites.Length; i++)
        {
            if (shapeSprites[i].name == shapeName)
            {
                return shapeSprites[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Creates a new shape and adds it to the game. Assigns a sprite material.
    /// </summary>
    /// <returns></returns>
    GameObject CreateShape(Sprite sprite)
    {
        GameObject shape = new GameObject(sprite.name);
        SpriteRenderer spriteRenderer = shape.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = sprite;
        Shape newShape = shape.AddComponent<Shape>();
        newShape.SetInactive();

        // Set collider for shape. Used for detection.
        CircleCollider2D collider2D = shape.AddComponent<CircleCollider2D>();
        collider2D.sharedMaterial = physicsMaterial;
        Rigidbody2D rigidbody2D = shape.AddComponent<Rigidbody2D>();
        rigidbody2D.gravityScale = 0;

        shape.transform.parent = transform;

        return shape;
    }

    /// <summary>
    /// Pauses and Unpauses the game
    /// </summary>
    public void TogglePause()
    {
        pause = !pause;

        if (pause)
        {
            pauseGameCanvas.SetActive(true);
        }
        else
        {
            pauseGameCanvas.SetActive(false);
            if (currentState == GameState.ShowShape)
            {
                NewRound();
            }
        }
    }

    /// <summary>
    /// <para>Update is called once per frame.</para>
    /// <para>Stages of the game are cicled through here for each round.</para>
    /// </summary>
    void Update()
    {
        if (pause)
        {
            PlayerPrefs.SetInt("Paused", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Paused", 0);
        }

        // Development Info
        // Sets the current round visual
        if (roundGUI)
        {
            roundGUI.text = round.ToString();
        }

        if (streakGUI)
        {
            // Sets the current streak and best streak visual
            streakGUI.text = streak.ToString() + " (" + streakBest.ToString() + ")";
        }

        // Sets the current minimum scale visual
        if (timerDevText)
        {
            timerDevText.text = string.Empty + minScale;
        }

        // Calculate the center of the canvas.
        gridCenter = new Vector2(Screen.width * 0.5F, Screen.height * 0.5F);

        // Calculate the grid width based on the screen width/height
        if (Screen.width > Screen.height)
        {
            // aspectMultiplier adjusts the displayed shapes based on the Screen's aspect ratio.
            gridWidth = Screen.height * aspectMultiplier;
        }
        else
        {
            gridWidth = Screen.width * aspectMultiplier;
        }

        // Was used to spawn the first shapes. Works if it's false and
        //     the game begins. Must set this back to true after spawning new shapes,
        //     otherwise spawned shapes remain the same.
        if (newRound)
        {
            // Clear any shapes that shouldn't exist.
            foreach (GameObject shape in activeShapes)
            {
                Destroy(shape);
            }
            activeShapes.Clear();

            // Change the game state to CreateShape (will create new shapes for the round)
            currentState = GameState.CreateShape;

            // A new round has begun, reflect this in the newRound flag.
            newRound = false;
        }

        // Per game state updates.
        Vector3 scaleToDisplay = Vector3.one;
        if (currentState == GameState.CreateShape)
        {
            // Make sure the gameCanvas is active
            gameCanvas.SetActive(true);
            gameOverCanvas.SetActive(false);
            pauseGameCanvas.SetActive(false);

            // Set a copy of the array of shapes to work with.
            decoyShapeList = new ArrayList(shapeSprites);

            // Set the array of shapes to the number of objects selected
            for (int i = 0; i < correctShapesToShow; i++)
            {
                // Randomize a position to store the shape at.
                int shapeIndex = Random.Range(0, decoyShapeList.Count);

                // Create the shape object with the shape sprite selected
                GameObject shape = CreateShape(decoyShapeList[shapeIndex] as Sprite);

                shape.transform.localScale = scaleToDisplay;

                // Track the shape and its name as correct answers.
                correctShapeList.Add(shape);
                correctShapeNameList.Add(shape.name);
                // Track the active shapes to destroy later
                activeShapes.Add(shape);
                // Remove the shape from the array list of shapes that will remain decoys.
                decoyShapeList.RemoveAt(shapeIndex);
            }

            // Logging stuff
            PlayInfo newInfo = new PlayInfo(correctShapeNameList, round, playNumber);
            // Hashtable.Add throws on a duplicate key, so playNumber must be incremented (NewRound
            // does this) before each CreateShape pass.
            gameLog.Add(playNumber, newInfo);

            // Next game state.
            currentState = GameState.ShowShape;

            // Initialize the hang time for user information.
            learnTimer = learnTime;
        }
        else if (currentState == GameState.ShowShape)
        {
            // Set the shape positions/colors/rotation and display it (if learnTimer is set to zero and greater)

            // Make sure before X time passes that the shapes are visible onscreen
            if (learnTimer == learnTime)
            {
                for (int i = 0; i < correctShapesToShow; i++)
                {
                    // get the positions for each shape.
                    Vector3 position = GetShapePosition(i, correctShapesToShow);
                    GameObject shape = correctShapeList[i] as GameObject;
                    shape.transform.position = Camera.main.ScreenToWorldPoint(position);
                    shape.GetComponent<Shape>().FadeIn(previewFadeInSpeed);
                    shape.GetComponent<Shape>().AllowInput(false);
                }
            }
            else if (learnTimer <= -1)
            {
                currentState = GameState.PlayerSelect;

                // Determine the positions to use for the correct shapes.
                while (correctShapePositions.Count < correctShapesToShow)
                {
                    // Int Random.Range excludes shapesToShow, so slots run 0 to shapesToShow - 1,
                    // matching the grid indices used below.
                    int chosenPosition = Random.Range(0, shapesToShow);

                    if (!correctShapePositions.Contains(chosenPosition))
                    {
                        correctShapePositions.Add(chosenPosition);
                    }
                }

                // Generate shapes to display as the answer options.
                for (int i = 0; i < shapesToShow; i++)
                {
                    // get the positions for each shape.
                    Vector3 position = GetShapePosition(i, shapesToShow);
                    Color newColor = Color.white;
                    int rotationAngle = 0;
                    float spinSpeed = 0f;
                    if (randomColor)
                    {
                        newColor = GetRandomColor();
                    }
                    if (randomRotation)
                    {
                        rotationAngle = Random.Range(0, 360);
                    }
                    if (randomSpinning)
                    {
                        spinSpeed = Random.Range(minSpinSpeed, maxSpinSpeed);
                    }
                    if (correctShapePositions.Contains(i))
                    {
                        // Create a correct shape
                        GameObject shape = correctShapeList[0] as GameObject;
                        correctShapeList.RemoveAt(0);
                        shape.transform.position = Camera.main.ScreenToWorldPoint(position);
                        shape.GetComponent<Shape>().FadeIn(gameFadeInSpeed);
                        shape.GetComponent<Shape>().color = newColor;
                        shape.transform.Rotate(Vector3.forward, rotationAngle);
                        shape.GetComponent<Shape>().AllowInput(true);
                        shape.GetComponent<Shape>().SetFadeOutSpeed(10);
                        shape.GetComponent<Shape>().SetSpinSpeed(spinSpeed);
                        shape.GetComponent<Shape>().enableSpin = true;
                        shape.GetComponent<Shape>().EnableShiftingColor(enableShiftingColors, colorShiftSpeed);
                        if (enableDrifting)
                        {
                            shape.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-maxDriftSpeed, maxDriftSpeed), Random.Range(-maxDriftSpeed, maxDriftSpeed)));
                        }
                        if (randomScale)
                        {
                            // Sampling in hundredths and dividing by 100: with minScale 0.25 and
                            // maxScale 1 the range is 25 to 100, giving a scale between 0.25 and
                            // 1.
                            float scaleModifier = Random.Range(minScale * 100f, maxScale * 100f) / 100;
                            shape.transform.localScale = Vector3.one * scaleModifier;
                        }
                    }
                    else
                    {
                        // Create a decoy shape
                        int shapeIndex = Random.Range(0, decoyShapeList.Count);
                        GameObject shape = CreateShape(decoyShapeList[shapeIndex] as Sprite);
                        shape.GetComponent<Shape>().color = newColor;
                        shape.transform.Rotate(Vector3.forward, rotationAngle);
                        shape.transform.position = Camera.main.ScreenToWorldPoint(position);
                        shape.transform.localScale = scaleToDisplay;
                        shape.GetComponent<Shape>().FadeIn(gameFadeInSpeed);
                        shape.GetComponent<Shape>().AllowInput(true);
                        shape.GetComponent<Shape>().SetFadeOutSpeed(10);
                        shape.GetComponent<Shape>().SetSpinSpeed(spinSpeed);
                        shape.GetComponent<Shape>().enableSpin = true;
                        shape.GetComponent<Shape>().EnableShiftingColor(enableShiftingColors, colorShiftSpeed);
                        if (enableDrifting)
                        {
                            shape.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-maxDriftSpeed, maxDriftSpeed), Random.Range(-maxDriftSpeed, maxDriftSpeed)));
                        }
                        if (randomScale)
                        {
                            float scaleModifier = Random.Range(minScale * 100f, maxScale * 100f) / 100;
                            shape.transform.localScale = Vector3.one * scaleModifier;
                        }

                        // Track the active shapes to destroy later
                        activeShapes.Add(shape);
                        // Each decoy sprite is used at most once per round, so no two decoys share
                        // a shape name.
                        decoyShapeList.RemoveAt(shapeIndex);
                    }

                    // Reset inside the loop, but only the value after the loop matters; it starts
                    // the selection countdown at the current timeLimit.
                    timer = timeLimit;
                }
            }
            else if (learnTimer <= 0)
            {
                // Fade correct shapes out prior to round start.
                for (int i = 0; i < correctShapesToShow; i++)
                {
                    GameObject shape = correctShapeList[i] as GameObject;
                    shape.GetComponent<Shape>().FadeOut(previewFadeOutSpeed);
                }
            }

            // Stop the decrement of learnTimer if paused.
            if (!pause)
            {
                learnTimer -= Time.deltaTime;
            }
        }
        else if (currentState == GameState.PlayerSelect)
        {
            // Just count down and wait for the player to select the correct shape, 
            //     if they fail to choose in X time, move to the next round.
            // Stop the decrement of timer if paused.
            if (!pause)
            {
                timer -= Time.deltaTime;
            }
            if (timer <= 0)
            {
                // Tell the player that they've lost the round and provide the correct shape.

                // Get correct shape from logs
                PlayInfo info = (PlayInfo)gameLog[playNumber];

                // roundOver is set by a wrong click in ShapeClicked; this check keeps a timeout
                // after a wrong click from taking a second life or overwriting the round stats.
                if (!roundOver)
                {
                    // 3f - health gives the number of lives lost against a starting health of 3;
                    // this matches maxHealth only while maxHealth stays at 3.
                    gameOverCanvas.GetComponent<GameOverStats>().SetRoundStats((int)(3f - health), round, GetShapeImage((string)info.GetMissedShapes()[0]), blankSprite);
                    DecreaseHealth();
                    audioSource.PlayOneShot(wrongSound);
                }

                string testString = string.Empty;
                foreach (string shape in correctShapeNameList)
                {
                    testString += shape + " ";
                }
                lastRoundLost = true;
                PlayerPrefs.SetInt("StreakBest", streakBest);
                streak = 0;
                // Every timeout, including one after a wrong click, resets the streak and starts a
                // new round without advancing the round counter.
                NewRound();
            }

            // Check if the player has finished clicking on the shapes.
            int inactiveCounter = 0;

            foreach (GameObject shape in activeShapes)
            {
                if (shape.GetComponent<Shape>().IsInactive())
                {
                    inactiveCounter++;
                }
            }

            // A round ends once every shape is inactive; a wrong click fades all of them out, so
            // this can end the round before the timer does.
            if (inactiveCounter == activeShapes.Count)
            {
                NewRound();
            }
        }
        else if (currentState == GameState.EndGame)
        {
            gameCanvas.SetActive(false);
            gameOverCanvas.SetActive(true);

            // Print detailed information
            if (gameLog.Count > 0)
            {
                // Min click time
                float minClickTime = 100f;
                // Max click time
                float maxClickTime = 0f;
                float clickTimeAvg = 0f;

                foreach (DictionaryEntry entry in gameLog)
                {
                    PlayInfo info = entry.Value as PlayInfo;
                    if (info.GetMaxClickTime() > maxClickTime)
                    {
                        maxClickTime = info.GetMaxClickTime();
                    }
                    if (info.GetMinClickTime() < minClickTime)
                    {
                        minClickTime = info.GetMinClickTime();
                    }
                    clickTimeAvg += info.GetAvgClickTime();
                }
                // The average is an unweighted mean of the per-play averages, so a play with one
                // click counts as much as a play with many.
                clickTimeAvg = clickTimeAvg / gameLog.Count;

                if (!Debug.isDebugBuild)
                {
                    Analytics.CustomEvent("gameOver", new Dictionary<string, object>
                    {
                        { "round", round },
                        { "clickTimeMin", minClickTime},
                        { "clickTimeMax", maxClickTime},
                        { "clickTimeAvg", clickTimeAvg}
                    });
                }

                if (Debug.isDebugBuild)
                    Debug.Log("Click Times (min,avg,max): " + minClickTime + " " + clickTimeAvg + " " + maxClickTime);

                // The log is cleared after the stats are reported, so this block runs once per
                // game over and not on every EndGame frame.
                gameLog.Clear();
            }
        }
        else if (currentState == GameState.Init)
        {
            // Nothing to do. Waiting on a game reset function to cycle here (which will set to CreateShape).
        }

        // Health is compared exactly to 0; health only ever changes in steps of 1 from maxHealth,
        // so a whole-number maxHealth reaches 0 exactly.
        if ((currentState != GameState.Init) && (health == 0))
        {
            // Represents the player losing here.
            currentState = GameState.EndGame;
        }

        // Update the visual stuff.
        if (timerGUI)
        {
            // Shows the remaining time as a fraction: with timeLimit 4.6 and timer 2.3, the bar
            // reads 0.5.
            timerGUI.barValue = timer / timeLimit;
        }
    }

    // getGridPosition
    /// <summary>
    /// Gets the grid position for a shape based on the shape number
    /// </summary>
    /// <param name="i">Number representing the item. Starts at zero.</param>
    /// <param name="shapesToShow">Gridlock data. All items on one line, three items per line, etc.</param>
    /// <returns></returns>
    Vector3 GetShapePosition(int i, int shapesToShow)
    {
        // Center z-value for the GUI buttons
        float zValue = 10;

        // Layouts: 1 is centred, 2 and 3 form one row, 4 is a 2x2 grid, 6 is 3x2, and any other
        // count falls back to a 3x3 grid with row-major index i.
        switch (shapesToShow)
        {
            case 1: return new Vector3(gridCenter.x, gridCenter.y, zValue);
            // For 2 shapes the x positions are center - width/4 and center + width/4.
            case 2: return new Vector3(gridCenter.x - gridWidth * 0.25f + i * (gridWidth * 0.5f), gridCenter.y, zValue);
            // For 3 shapes the x positions are center - width/3, center, and center + width/3.
            case 3: return new Vector3(gridCenter.x - gridWidth * (1f / 3f) + i * (gridWidth * (1f / 3f)), gridCenter.y, zValue);
            case 4: return new Vector3(gridCenter.x - gridWidth * (1f / 6f) + (i % 2) * (gridWidth * (1f / 3f)),
                                        gridCenter.y - gridWidth * (1f / 6f) + (i / 2) * (gridWidth * (1f / 3f)), zValue);
            case 6: return new Vector3(gridCenter.x - gridWidth * (1f / 3f) + (i % 3) * (gridWidth * (1f / 3f)),
                                        gridCenter.y - gridWidth * (1f / 6f) + (i / 3) * (gridWidth * (1f / 3f)), zValue);
            default: return new Vector3(gridCenter.x - gridWidth * (1f / 3f) + (i % 3) * (gridWidth * (1f / 3f)),
                                        gridCenter.y - gridWidth * (1f / 3f) + (i / 3) * (gridWidth * (1f / 3f)), zValue);
        }
    }

    // Gets a random available color
    public static Color GetRandomColor()
    {
        Color color = Color.white;

        // Int Random.Range excludes 64, so values run from 10 to 63; 32, 33 and 63 have no case of
        // their own and fall through to the default colour.
        int colorSet = Random.Range(10, 64);

        switch (colorSet)
        {
            case 10: Color.TryParseHexString("#00AA55", out color); break;
            case 11: Color.TryParseHexString("#00AAFF", out color); break;
            case 12: Color.TryParseHexString("#AA0055", out color); break;
            case 13: Color.TryParseHexString("#AA00FF", out color); break;
            case 14: Color.TryParseHexString("#AAAA55", out color); break;
            case 15: Color.TryParseHexString("#AAAAFF", out color); break;
            case 16: Color.TryParseHexString("#005500", out color); break;
            case 17: Color.TryParseHexString("#0055AA", out color); break;
            case 18: Color.TryParseHexString("#00FF00", out color); break;
            case 19: Color.TryParseHexString("#00FFAA", out color); break;
            case 20: Color.TryParseHexString("#AA5500", out color); break;
            case 21: Color.TryParseHexString("#AA55AA", out color); break;
            case 22: Color.TryParseHexString("#AAFF00", out color); break;
            case 23: Color.TryParseHexString("#AAFFAA", out color); break;
            case 24: Color.TryParseHexString("#005555", out color); break;
            case 25: Color.TryParseHexString("#0055FF", out color); break;
            case 26: Color.TryParseHexString("#00FF55", out color); break;
            case 27: Color.TryParseHexString("#00FFFF", out color); break;
            case 28: Color.TryParseHexString("#AA5555", out color); break;
            case 29: Color.TryParseHexString("#AA55FF", out color); break;
            case 30: Color.TryParseHexString("#AAFF55", out color); break;
            case 31: Color.TryParseHexString("#AAFFFF", out color); break;
            case 34: Color.TryParseHexString("#55AA00", out color); break;
            case 35: Color.TryParseHexString("#55AAAA", out color); break;
            case 36: Color.TryParseHexString("#FF0000", out color); break;
            case 37: Color.TryParseHexString("#FF00AA", out color); break;
            case 38: Color.TryParseHexString("#FFAA00", out color); break;
            case 39: Color.TryParseHexString("#FFAAAA", out color); break;
            case 40: Color.TryParseHexString("#550055", out color); break;
            case 41: Color.TryParseHexString("#5500FF", out color); break;
            case 42: Color.TryParseHexString("#55AA55", out color); break;
            case 43: Color.TryParseHexString("#55AAFF", out color); break;
            case 44: Color.TryParseHexString("#FF0055", out color); break;
            case 45: Color.TryParseHexString("#FF00FF", out color); break;
            case 46: Color.TryParseHexString("#FFAA55", out color); break;
            case 47: Color.TryParseHexString("#FFAAFF", out color); break;
            case 48: Color.TryParseHexString("#555500", out color); break;
            case 49: Color.TryParseHexString("#5555AA", out color); break;
            case 50: Color.TryParseHexString("#55FF00", out color); break;
            case 51: Color.TryParseHexString("#55FFAA", out color); break;
            case 52: Color.TryParseHexString("#FF5500", out color); break;
            case 53: Color.TryParseHexString("#FF55AA", out color); break;
            case 54: Color.TryParseHexString("#FFFF00", out color); break;
            case 55: Color.TryParseHexString("#FFFFAA", out color); break;
            case 56: Color.TryParseHexString("#555555", out color); break;
            case 57: Color.TryParseHexString("#5555FF", out color); break;
            case 58: Color.TryParseHexString("#55FF55", out color); break;
            case 59: Color.TryParseHexString("#55FFFF", out color); break;
            case 60: Color.TryParseHexString("#FF5555", out color); break;
            case 61: Color.TryParseHexString("#FF55FF", out color); break;
            case 62: Color.TryParseHexString("#FFFF55", out color); break;
            default: Color.TryParseHexString("#FAFAFA", out color); break;                         // White
        }   // End switch

        return color;
    }   // End getRandomColor


    // Sets the game up to begin a new round, based on current round and shape totals.
    void NewRound()
    {
        // The new playNumber becomes the gameLog key for the next round, so it must change before
        // CreateShape adds the next entry.
        playNumber++;

        newRound = true;
        roundOver = false;
        correctShapesSelected = 0;
        correctShapeList.Clear();
        correctShapeNameList.Clear();
        correctShapePositions.Clear();

        // Make sure rounds are developed to have sufficient times on lower levels: These rounds should not be decreasing in timeLimit
        if (round < 5)
        {
            shapesToShow = 3;
            timeLimit = 4.6f;
            learnTime = 1.0f;
            randomColor = false;
            randomRotation = false;
            randomSpinning = false;
            minSpinSpeed = 0f;
            maxSpinSpeed = 0f;
            correctShapesToShow = 1;
            enableDrifting = false;
        }
        else
        {
            if (automatedProgression)
            {
                // progressionThisRound stops the same round from applying a progression twice when
                // it is replayed after a loss; ShapeClicked clears it only when the round is won.
                if ((round % roundsBetweenProgression == 0) && !progressionThisRound)
                {
                    int randomProgressionIndex = Random.Range(0, progressionList.Count);
                    int randomProgression = (int)progressionList[randomProgressionIndex];

                    if (Debug.isDebugBuild)
                        Debug.Log("Random progression: " + randomProgression);

                    switch (randomProgression)
                    {
                        /// Add Total Shapes
                        case 1:
                            {
                                IncreaseShapeCount();
                                break;
                            }
                        /// Add Random Color
                        case 2:
                            {
                                ActivateRandomColor();
                                break;
                            }
                        /// Add Random Rotation
                        case 3:
                            {
                                ActivateRandomRotation();
                                break;
                            }
                        /// Add Correct Shape Count
                        case 4:
                            {
                                IncreaseCorrectShapeCount();
                                break;
                            }
                        /// Add Spinning
                        case 5:
                            {
                                ActivateRandomSpinning();
                                break;
                            }
                        // Values 5 and up come from the nullProgression entries; only 5 has its
                        // own case, the rest only shorten the time limit.
                        default:
                            {
                                // Shorten the time limit until it reaches the minimum for the correct shape count
                                if (correctShapesToShow <= 2 && timeLimit > minTimeLimitOneTwoShape)
                                {
                                    timeLimit -= 0.2f;
                                }
                                if (correctShapesToShow > 2 && timeLimit > minTimeLimitThreePlusShape)
                                {
                                    timeLimit -= 0.2f;
                                }
                                break;
                            }
                    }

                    // End of active progression
                    progressionThisRound = true;
                    if ((round > 30 && shapesToShow < 4) ||
                        (round > 60 && shapesToShow < 6) ||
                        (round > 90 && shapesToShow < 9))
                    {
                        IncreaseShapeCount();
                    }
                    if ((round > 40 && correctShapesToShow < 2) ||
                        (round > 80 && correctShapesToShow < 3) ||
                        (round > 100 && correctShapesToShow < 4))
                    {
                        IncreaseCorrectShapeCount();
                    }
                }

                // Applied on every automated round in addition to any progression above; the 0.2
                // step may drop timeLimit up to 0.2 below the minimum before the check stops it.
                if (correctShapesToShow <= 2 && timeLimit > minTimeLimitOneTwoShape)
                {
                    timeLimit -= 0.2f;
                }
                if (correctShapesToShow > 2 && timeLimit > minTimeLimitThreePlusShape)
                {
                    timeLimit -= 0.2f;
                }

                // Skip the fixed progression ladder
                return;
            }

            // Set up a ladder of settings to make the game more difficult on each stage.
            // This process must occur for all rounds after the first (while rounds don't advance right now)
            if (round < 10)        // Add shape boxes
            {
                shapesToShow = 4;
                DecreaseSelectTime();
                learnTime = 1.0f;       //        | SAME
                randomColor = false;    //        | LEVEL
                randomRotation = false;
            }
            else if (round < 15)        // Add colors
            {
                shapesToShow = 6;
                DecreaseSelectTime();
                learnTime = 1.0f;       //        | SAME
                randomColor = true;     //        | LEVEL
                randomRotation = false;
            }
            else if (round < 20)        // Reset the round, remove all modifiers.
            {
                shapesToShow = 6;
                DecreaseSelectTime();
                learnTime = 1.0f;       //        | NEW
                randomColor = true;     //        | CHAPTER
                randomRotation = false;

                // New Chapter: Include the first round shapesToShow and time limit PLUS the first modifier for the chapter.
                randomSpinning = false;
                correctShapesToShow = 1;
            }
            else if (round < 25)        // Add a correct shape
            {
                if (round == 20)
                {
                    ResetSelectTime();
                }
                else
                {
                    DecreaseSelectTime();
                }

                shapesToShow = 6;
                learnTime = 1.5f;       //        | SAME
                randomColor = true;     //        | LEVEL
                randomRotation = false;

                // Modifier for this level
                randomSpinning = false;
                correctShapesToShow = 2;
            }
            else if (round < 30)   // Add a big box.
            {
                shapesToShow = 9;
                timeLimit = 3.4f;
                learnTime = 1.5f;       //        | NEW
                randomColor = true;     //        | CHAPTER
                randomRotation = false;

                // New Chapter: Include the first round shapesToShow and time limit PLUS the first modifier for the chapter.
                randomSpinning = false;
                correctShapesToShow = 1;
            }
            else if (round < 35)        // Add a correct shape
            {
                shapesToShow = 9;
                if (round == 30)
                {
                    ResetSelectTime();
                }
                else
                {
                    DecreaseSelectTime();
                }
                learnTime = 1.5f;       //        | SAME
                randomColor = true;     //        | LEVEL
                randomRotation = false;

                // Modifier for this level
                randomSpinning = false;
                correctShapesToShow = 2;
            }
            else if (round < 45)   // Enable rotation
            {
                shapesToShow = 9;
                DecreaseSelectTime();
                learnTime = 1.5f;               //        | SAME
                randomColor = true;             //        | Level
                randomRotation = true;

                // Modifier for this level
                randomSpinning = false;
                correctShapesToShow = 2;
            }
            else if (round < 55)    // Reset the time limit and add yet another correct shape 
            {
                ResetSelectTime();
                shapesToShow = 9;
                learnTime = 2.2f;
                randomColor = true;
                randomRotation = true;
                randomSpinning = false;
                correctShapesToShow = 3;
            }
            else if (round < 60)        // Add spinning
            {
                DecreaseSelectTime();
                shapesToShow = 9;
                learnTime = 2.2f;       //        | SAME
                randomColor = true;     //        | LEVEL
                randomRotation = true;

                // Modifier for this level
                randomSpinning = false;
                correctShapesToShow = 3;
                ActivateRandomSpinning();
            }
            else if (round < 65)   // Enable drift
            {
                ResetSelectTime();
                shapesToShow = 9;
                learnTime = 2f;         //        | NEW
                randomColor = true;     //        | CHAPTER
                randomRotation = true;

                // New Chapter: Include the first round shapesToShow and time limit PLUS the first modifier for the chapter.
                randomSpinning = false;
                enableDrifting = true;
                maxDriftSpeed = 50;
                correctShapesToShow = 2;
            }
            else if (round < 75)    // Add yet another correct shape 
            {
                shapesToShow = 9;
                DecreaseSelectTime();
                learnTime = 2.2f;       //        | NEW
                randomColor = true;     //        | CHAPTER
                randomRotation = true;

                // New Chapter: Include the first round shapesToShow and time limit PLUS the first modifier for the chapter.
                randomSpinning = false;
                enableDrifting = true;
                correctShapesToShow = 3;
            }
            else if (round < 80)        // Enable spinning with a single correct shape
            {
                shapesToShow = 9;
                DecreaseSelectTime();
                randomColor = true;     //        | LEVEL
                randomRotation = true;

                // Modifier for this level
                randomSpinning = true;
                enableDrifting = true;
                correctShapesToShow = 1;
            }
            else if (round < 85)
            {
                // Spin speeds are zeroed so ActivateRandomSpinning builds the range up again from
                // plus or minus 50.
                shapesToShow = 9;
                ResetSelectTime();
                minSpinSpeed = 0;
                maxSpinSpeed = 0;
                correctShapesToShow = 2;

                ActivateRandomSpinning();
            }
            else if (round < 90)
            {
                DecreaseSelectTime();
                correctShapesToShow = 3;

                ActivateRandomSpinning();
            }
            else if (round < 95)    // Enable shifting colors
            {
                DecreaseSelectTime();
                enableShiftingColors = true;
                randomSpinning = false;
                ActivateRandomSpinning();

                AdvanceColorShiftSpeed();
            }
            else if (round < 105)
            {
                AdvanceColorShiftSpeed();
                ResetSelectTime();
                randomScale = true;
            }
            else if (round < 115)
            {
                DecreaseSelectTime();

                AdvanceShapeScaling();
            }
            else if (round < 120)
            {
                DecreaseSelectTime();

                AdvanceShapeScaling();
                randomSpinning = true;
            }
            else if (round < 150)
            {
                DecreaseSelectTime();

                shapesToShow = 9;
                randomColor = true;
                randomRotation = true;
                randomSpinning = true;
                enableDrifting = true;
                enableShiftingColors = true;
                AdvanceColorShiftSpeed();
                correctShapesToShow = 4;
                ActivateRandomSpinning();
                AdvanceShapeScaling();

                learnTime = 2.4f;
            }
            else
            {
                correctShapesToShow = 5;
                learnTime = 2.6f;
            }
        }
    }

    // Utility method for progression
    void IncreaseShapeCount()
    {
        // Counts go 1, 2, 3, 4, then 6, then 9, matching the layouts GetShapePosition supports;
        // anything above 4 becomes 9.
        if (shapesToShow < 4)
        {
            shapesToShow++;
        }
        else if (shapesToShow == 4)
        {
            shapesToShow = 6;
        }
        else
        {
            shapesToShow = 9;
        }
    }

    // Utility method for progression
    void IncreaseCorrectShapeCount()
    {
        // Keeps at least one decoy in the grid: correctShapesToShow can rise only to shapesToShow
        // - 1.
        if ((correctShapesToShow + 1) < shapesToShow)
        {
            correctShapesToShow++;
        }
    }

    // Utility method for progression
    void ActivateRandomColor()
    {
        randomColor = true;

        // remove the progression if completed
        progressionList.Remove(2);
    }

    // Utility method for progression
    void ActivateRandomRotation()
    {
        if (!randomRotation)
        {
            randomRotation = true;
            progressionList.Remove(3);
        }
    }

    // Utility method for progression
    void ActivateRandomSpinning()
    {
        // Strange nuance to the game experience if spinning is enabled but shapes aren't rotated.
        if (randomRotation)
        {
            randomSpinning = true;
            // The spin range grows by 50 on each side per call until maxSpinSpeed reaches 200 or
            // more.
            if (maxSpinSpeed < 200)
            {
                maxSpinSpeed += 50;
                minSpinSpeed -= 50;
            }
        }
        else
        {
            // If random rotation is not currently set, enable it first.
            ActivateRandomRotation();
        }
    }

    void DecreaseSelectTime()
    {
        // After a lost round the limit is not shortened, but the minimum clamps below still apply.
        if (!lastRoundLost)
        {
            timeLimit -= 0.2f;
        }

        // The lower bounds are: fewer than 2 correct shapes use 2; exactly 2 use 3.5 * 0.85 =
        // 2.975; 3 or more use 3.5.
        if ((timeLimit < minTimeLimitOneTwoShape) && (correctShapesToShow < 2))
        {
            timeLimit = minTimeLimitOneTwoShape;
        }
        else if ((timeLimit < (minTimeLimitThreePlusShape * 0.85f)) && (correctShapesToShow == 2))
        {
            timeLimit = minTimeLimitThreePlusShape * 0.85f;
        }
        else if ((timeLimit < (minTimeLimitThreePlusShape)) && (correctShapesToShow >= 3))
        {
            timeLimit = minTimeLimitThreePlusShape;
        }
    }

    void ResetSelectTime()
    {
        if (correctShapesToShow <= 2)
        {
            // With the defaults this gives 4 seconds for up to two correct shapes and 5.25 seconds
            // for three or more.
            timeLimit = minTimeLimitOneTwoShape * 2;
        }
        else
        {
            timeLimit = minTimeLimitThreePlusShape * 1.5f;
        }
    }

    void AdvanceColorShiftSpeed()
    {
        if (colorShiftSpeed < maxColorShiftSpeed)
        {
            colorShiftSpeed += 0.4f;
        }
    }

    void AdvanceShapeScaling()
    {
        // Shrinks the lower scale bound by 0.04 per call, and only while it is above 0.5, so it
        // stops at about 0.5 even though minScale starts at 0.25.
        if (minScale > .5f)
        {
            minScale -= .04f;
        }
    }

    public void ResetGame()
    {
        playNumber = 0;
        round = 1;
        // SendMessage calls a method with that name on any component of the target object; the
        // score and lives objects must provide ResetScore and ResetLives.
        score.SendMessage("ResetScore");
        lives.SendMessage("ResetLives");
        health = maxHealth;
        // health is set before NewRound, and the round is already 1, so the easy settings for
        // rounds 1 to 4 apply.
        NewRound();
    }

    private void IncreaseHealth()
    {
        health++;
        lives.SendMessage("IncreaseLives");
        audioSource.PlayOneShot(addLifeSound);
    }

    private void DecreaseHealth()
    {
        health--;
        lives.SendMessage("ReduceLives");
    }

    void ShapeClicked(string shapeName)
    {
        // Don't allow other selections if the game is paused
        if (pause)
        {
            return;
        }

        if (currentState == GameState.PlayerSelect)
        {
            // Search our log for the shapes
            PlayInfo log = (PlayInfo)gameLog[playNumber];
            // Click time is measured from the start of selection: with timeLimit 4.6 and timer 3.1
            // the click is logged at 1.5 seconds.
            log.ClickedShape(shapeName, (timeLimit - timer));

            // The check is by name, so a decoy is never mistaken for a correct shape because
            // CreateShape removes correct sprites from the decoy pool.
            if (correctShapeNameList.Contains(shapeName))
            {
                // The shape was correct, play a positive sound, increment the count of correct shapes, and complete the round if the last one clicked.
                audioSource.PlayOneShot(rightSound);

                correctShapesSelected++;
                if (streakMode == StreakMode.ShapeCount)
                {
                    streak++;
                    if (streak > streakBest)
                    {
                        streakBest = streak;
                    }
                }

                // Reaching the target here starts a new round at once; later clicks in this frame
                // then see a fresh round.
                if (correctShapesSelected >= correctShapesToShow)
                {
                    lastRoundLost = false;
                    score.SendMessage("AddPoint", 1);
                    round++;
                    progressionThisRound = false;
                    if (streakMode == StreakMode.Round)
                    {
                        streak++;
                        if (streak > streakBest)
                        {
                            streakBest = streak;
                        }
                    }

                    NewRound();
                }

                // Runs after NewRound, so it uses the updated streak: with streakReward 50, a life
                // is given at streaks 50, 100 and so on, and only while health is below maxHealth.
                if ((streak > 0) && (streak % streakReward == 0) && (health < maxHealth))
                {
                    IncreaseHealth();
                }
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Missed shapes:");

                    foreach (string shape in log.GetMissedShapes())
                    {
                        Debug.Log(shape);
                    }
                }

                string testString = string.Empty;

                foreach (string shape in correctShapeNameList)
                {
                    testString += shape + " ";
                }

                // The saved best streak is written when a streak ends, on a wrong click or a timeout.
                if (streak > PlayerPrefs.GetInt("StreakBest"))
                {
                    PlayerPrefs.SetInt("StreakBest", streak);
                }
                streak = 0;

                // The shape was incorrect, play a negative sound.
                audioSource.PlayOneShot(wrongSound);
                // GetMissedShapes()[0] assumes at least one correct shape is still unclicked,
                // which holds because the round would have ended otherwise.
                gameOverCanvas.GetComponent<GameOverStats>().SetRoundStats((int)(3f - health), round,
                                                                           GetShapeImage((string)log.GetMissedShapes()[0]),
                                                                           GetShapeImage(shapeName));

                // Marks the round as already lost, so the timeout branch does not take a second
                // life for the same round.
                roundOver = true;

                DecreaseHealth();

                lastRoundLost = true;

                // Fade all shapes out.
                foreach (GameObject retiredShape in activeShapes)
                {
                    Shape shape = retiredShape.GetComponent<Shape>();

                    if (correctShapeNameList.Contains(shape.name))
                    {
                        // Fade it out.
                        shape.FadeOut(1);
                    }
                    else if (shape.name == shapeName)
                    {
                        shape.SetColor(Color.red);
                        shape.FadeOut(1);
                    }
                    else
                    {
                        // Shifting colour is switched off on the other decoys so they keep their
                        // current colour during the slower fade.
                        shape.EnableShiftingColor(false);
                        shape.FadeOut(5);
                    }
                }

                if (!Debug.isDebugBuild)
                {
                    Analytics.CustomEvent("wrongShape", new Dictionary<string, object>
                    {
                        { "correctShape", (string)log.GetMissedShapes()[0] },
                        { "selectedShape", shapeName },
                        { "round", round }
                    });
                }
            }
        }
    }   // End ShapeClicked
}   // End public class ShapeGenerator
