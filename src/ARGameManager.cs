/*
 * Runs a location quiz on an AR sphere. InitGame builds a fresh QuestionGame and hooks its end and
 * choose events, and StartGame shows the container and asks the first question one frame later.
 * Each question places one pointer at an unanswered location and offers three named options, one
 * of them correct. Answering clears the pointer and moves on, while the viewer opening and closing
 * starts and stops the game's tick. At the end the score is checked against a stored best, a
 * dialog is shown, and ExitGame unhooks everything and drops the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DordeZo;
using DordeZo.Model;
using DordeZo.Model.Game;
using DordeZo.Services;
using UnityEngine;

public class ARGameManager : MonoBehaviour
{
    public GameObject GameContainer;
    public GameObject Pointer;

    public GameState state;
    private GameLocationPointer pointer;
    /// <summary>
    /// Option per location id, filled lazily by NextQuestion and kept across questions; AddQuestion
    /// draws both answers and distractors from it.
    /// </summary>
    private Dictionary<string, Question.Option> options;

    static string GameHighScoreKey = "GameHighScoreKey";

    #region 外部调用接口
    /// <summary>
    /// Set in Awake, so it holds the most recently awoken instance.
    /// </summary>
    public static ARGameManager Default { get; private set; } = null;

    public QuestionGame game { get; set; }

    #endregion

    void Awake()
    {
        Default = this;
    }
    void Start()
    {
        options = new Dictionary<string, Question.Option>();

        GameContainer.SetActive(false);
        TextService.onLanguageChanged += OnChangeLanguage;
    }

    private void OnChangeLanguage(object sender, EventArgs e)
    {
        // The next NextQuestion then rebuilds options from the current location names.
        options.Clear();
    }

    // 游戏数据初始化
    public void InitGame()
    {
        state = GameState.Inited;
        // InitGame must run before StartGame, since NextQuestion and the viewer callbacks use
        // game.
        game = new QuestionGame();
        // 游戏结束回调
        game.OnEnd += Game_OnEnd;
        // 选择答案时回调
        game.OnChoose += Game_OnChoose;

        GameContainer.SetActive(false);
    }

    IEnumerator startGameCoroutine()
    {
        GameContainer.SetActive(true);

        // Paired with the removals in ExitGame.
        LocationManager.Default.viewer.OnOpen += Viewer_OnOpen;
        LocationManager.Default.viewer.OnClose += Viewer_OnClose;
        // 避免抢跑, 必须等待这两个对象实例化才能调用方法
        yield return new WaitForEndOfFrame();
        NextQuestion();
    }

    // 开始游戏
    public void StartGame()
    {
        state = GameState.Playing;
        StartCoroutine(startGameCoroutine());
    }

    // 创建下一个Option
    private void NextQuestion()
    {
        var locations = LocationsService.Default.FindGameLocation("moon");
        Debug.Log(locations.Count);

        locations.ForEach((LocationView locationView) =>
        {
            if (!options.ContainsKey(locationView.Id))
            {
                var option = new Question.Option();
                option.locationId = locationView.Id;
                option.name = locationView.Name;
                options.Add(locationView.Id, option);
            }
        });

        // Keeps only locations the game has no question for, capped at the first 50 in
        // FindGameLocation order.
        locations = locations.Where(
            (i) => game.getQuestion(i.Id) == null // 排除回答过的问题
        ).Take(50).ToList(); // 取前50个
        LocationView location = null;
        if (locations.Count > 0)
        {
            int index = 0;
            // The first question always takes index 0; later ones pick uniformly among the
            // filtered locations.
            if (game.questions.Count > 0) // 排除第一个问题
            {
                var ran = new System.Random();
                index = ran.Next(0, locations.Count);
            }
            location = locations[index];
        }
        // Once every location has been asked, nothing is shown and no question is added.
        if (location != null)
        {
            ShowPoint(location);
            AddQuestion(location);
        }
    }

    // 触发游戏结束回调
    private void Game_OnEnd(object sender, EventArgs e)
    {
        state = GameState.Finished;
        clearAllLocations();
        GameContainer.SetActive(false);
        // A stored best is overwritten only when beaten: 7 against 5 saves 7, while 5 against 7
        // keeps 7.
        var score = game.bingoQuestions.Count;
        var maxScore = StorageService.Default.Get<int>(GameHighScoreKey);

        if (score > maxScore)
        {
            maxScore = score;
            StorageService.Default.Save<int>(GameHighScoreKey, score);
        }

        UIGameDialog.DialogData data = new UIGameDialog.DialogData();
        data.mode = "end";
        data.rightNum = score;
        data.maxRightNum = maxScore;
        // Read here, before ExitGame below sets game to null.
        data.appellation = game.appellation;
        // 设置回调方法
        data.closeCallback = (bool isOK) =>
        {
            if (isOK)
            {
                // 再玩一次
                InitGame();
                // This callback runs after ExitGame, so InitGame makes a new game, StartGame
                // resubscribes, and the page receives that new game.
                StartGame();
                TTUIPage.ShowPage<UIGameView>(game);
            }
            else
            {
                UITransitionMask.Transition(() =>
                {
                    // Otherwise it resets the location drop list, switches terrain and returns to
                    // the scan view of the current scan target.
                    string key = ScanViewController.Default.ScanTarget;
                    ArDisplayObjectData displayData = ArDisplayObjectService.GetDataByKey(key);
                    LocationOptionsToolbarItem toolbarItem = ToolbarItemFactory.Take<LocationOptionsToolbarItem>() as LocationOptionsToolbarItem;
                    toolbarItem.DropList.Reset();

                    LocationManager.Default.SwitchTerrain();
                    ScanViewController.Default.ShowScanView(key, displayData.scene_bundle);
                });
            }
        };
        TTUIPage.ShowPage<UIGameDialog>(data);

        // This proceeds because state is Finished rather than Default, and it unhooks the ended
        // game's events.
        ExitGame();
    }

    // 触发选择答案回调
    private void Game_OnChoose(object sender, EventArgs e)
    {
        clearAllLocations();
        game.StopTick();
        NextQuestion();
    }

    private void Viewer_OnClose(object sender, EventArgs e)
    {
        // Paired with Viewer_OnOpen: the tick only runs while the viewer is open.
        game.StopTick();
    }

    private void Viewer_OnOpen(object sender, EventArgs e)
    {
        game.StartTick();
    }

    // 接触暂停
    public void Resume()
    {
        // Only reshows the container; the tick stopped by Pause stays stopped here.
        if (state == GameState.Paused)
        {
            state = GameState.Playing;
            GameContainer.SetActive(true);
        }
    }

    // 暂停
    public void Pause()
    {
        if (state == GameState.Playing)
        {
            game.StopTick();
            state = GameState.Paused;
            GameContainer.SetActive(false);
        }
    }

    // 游戏退出
    public void ExitGame()
    {
        // Returns early once the game has already been left.
        if (state == GameState.Default)
        {
            return;
        }
        state = GameState.Default;

        clearAllLocations();
        GameContainer.SetActive(false);

        game.StopTick();

        // 移除回调
        game.OnEnd -= Game_OnEnd;
        game.OnChoose -= Game_OnChoose;
        // 移除回调
        LocationManager.Default.viewer.OnOpen -= Viewer_OnOpen;
        LocationManager.Default.viewer.OnClose -= Viewer_OnClose;

        game = null;
    }

    // 显示答案指针
    private void ShowPoint(LocationView location)
    {
        GameObject obj = Instantiate(this.Pointer);
        int r = 10;

        // Maps latitude and longitude, which Mathf treats as radians, onto a sphere of radius 10;
        // for example, latitude 0 and longitude 0 give (10, 0, 0).
        float x = Mathf.Cos(location.Latitude) * Mathf.Cos(location.Longitude) * r;
        float y = Mathf.Sin(location.Latitude) * r;
        float z = Mathf.Sin(location.Longitude) * Mathf.Cos(location.Latitude) * r;
        var pos = new Vector3(x, y, z);
        // Points the pointer toward the sphere's centre.
        var rot = Quaternion.LookRotation(Vector3.zero - pos);

        obj.transform.SetParent(GameContainer.transform, false);
        obj.transform.localRotation = rot;
        obj.transform.localPosition = pos;

        // Only the latest pointer is tracked, which clearAllLocations relies on.
        pointer = obj.GetComponent<GameLocationPointer>();
        pointer.Location = location;
        pointer.Refresh();

        UIFade fade = obj.GetComponent<UIFade>();
        fade.FadeIn();
    }

    // 创建一个问题
    private void AddQuestion(LocationView location)
    {
        Question.Option[] ops = new Question.Option[3];
        var random = new System.Random();
        // Yields 0, 1 or 2; it is stored as answerIndex.
        var randomOptionIndex = random.Next(0, 3); // 随机一个选项作为答案
        // Distractors are removed as they are used, so none repeats within a question.
        var options2 = this.options.Values.Where((i) => i.locationId != location.Id).ToList(); // 排除选项中的正确答案

        for (var i = 0; i < 3; i++)
        {
            // When distractors run out, a slot takes the first value of options, which can be the
            // correct option; with one known location, all three slots hold it.
            if (i == randomOptionIndex)
            {
                // 随机到的选项位置，为正确答案
                options.TryGetValue(location.Id, out ops[i]);
            }
            else if (options2.Count == 0)
            {
                // 当可供选择的路标不足时
                ops[i] = this.options.Values.ToArray()[0];
            }
            else
            {
                // 随机一个选项
                int index = random.Next(0, options2.Count);
                ops[i] = options2[index];
                options2.RemoveAt(index);
            }
        }

        game.AddQuestion(new Question()
        {
            answerIndex = randomOptionIndex,
            locationId = location.Id,
            locationName = location.Name,
            options = ops
        });
    }

    // 清空所有指针对象
    private void clearAllLocations()
    {
        if (pointer == null)
        {
            return;
        }
        // Once detached, the pointer is no longer deactivated along with GameContainer while it
        // fades and hides.
        pointer.transform.SetParent(null);

        UIFade fade = pointer.GetComponent<UIFade>();
        fade.FadeOut(() => { });
        pointer.Hide();

        // Clearing the reference makes later calls return early.
        pointer = null;
    }
}
