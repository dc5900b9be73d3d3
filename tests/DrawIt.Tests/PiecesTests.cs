/*
 * Tests smaller pieces one at a time. These are the words debug page, the share and capture
 * rendering, the background switching between screens, the tutorial flag, the A/B option colours,
 * level counting and stroke simplification. Most pieces are added to a placeholder object with
 * Engine.Placeholder, and one frame is stepped before their children or results are read. Static
 * state, and the console redirect, are restored so that later tests are not affected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EllavioDebugMenu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PiecesTests : GameTest
{
    [Fact]
    public void WordsDebugPageTogglesFlagAndKeepsWordList()
    {
        // The flag is static and outlives the test, so it is cleared here and again at the end.
        DrawItWordsDebugPage.m_debugStringEnabled = false;
        EllavioDebugInputField field = null;
        // The page is built twice. The first pass switches the flag on and enters words. The
        // second pass shows that a freshly built page keeps both.
        for (int page = 0; page < 2; page++)
        {
            GameObject go = Engine.Placeholder("DrawItWordsDebugPage");
            go.AddComponent<DrawItWordsDebugPage>();
            Engine.Step(FRAME);
            field = go.GetComponentInChildren<EllavioDebugInputField>();
            if (page == 0)
            {
                Assert.Equal("", field.GetComponent<InputField>().text);
                go.GetComponentInChildren<EllavioDebugButton>().OnPressed();
                Assert.True(DrawItWordsDebugPage.m_debugStringEnabled);
                Assert.Equal("Enabled: True", go.GetComponentInChildren<Text>().text);
                // The spaces around each comma-separated word are trimmed. The list becomes cat,
                // dog, apple, and the rebuilt field shows them joined without spaces.
                field.OnEndEdit("cat,  dog ,apple");
            }
        }
        Assert.Equal(new[] { "cat", "dog", "apple" }, DrawItWordsDebugPage.GetWordArrayForDebug());
        Assert.Equal("cat,dog,apple", field.GetComponent<InputField>().text);
        DrawItWordsDebugPage.m_debugStringEnabled = false;
    }

    [Fact]
    public void SharedMomentRenderedToTexture()
    {
        Boot();
        Engine.Placeholder("PopupShareMoment", UI.ScreenManager.Instance.GetCanvas().transform).AddComponent<PopupShareMoment>();
        Engine.Step(FRAME);
        // Console output is captured so the share log line can be read. It is restored in finally,
        // even if the press throws.
        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Active<ShareCell>().PressedShare();
        }
        finally
        {
            Console.SetOut(output);
        }
        // The share is expected to log a 512 by 512 image of moment 0.
        Assert.Contains("[Share] sharing a 512x512 image of moment 0", log.ToString());

        Utils.RenderCameraWorld capture = Engine.Placeholder("RenderCameraWorld").AddComponent<Utils.RenderCameraWorld>();
        // SetupCapture runs as a coroutine, so a frame is stepped before the texture is taken.
        capture.StartCoroutine(capture.SetupCapture(256, 128));
        Engine.Step(FRAME);
        Texture2D texture = capture.RetrieveTexture();
        Assert.Equal((256, 128), (texture.width, texture.height));
        // After the texture is retrieved, the capture camera no longer renders into a target
        // texture.
        Assert.Null(((Camera)Field(capture, "m_CameraRenderer")).targetTexture);
    }

    [Fact]
    public void BackgroundOffInGameAndGatchaScreens()
    {
        BootToHome();
        Assert.True(BackgroundManager.Instance.gameObject.activeSelf);
        Active<HomeScreen>().OnGatchaPressed();
        // The gatcha button leads to the word packs screen. The background is off there and on the
        // game screen, and on again at home.
        Assert.True(RunUntil(() => Active<WordPacksScreen>() != null));
        Assert.False(BackgroundManager.Instance.gameObject.activeSelf);
        Active<WordPacksScreen>().OnClosePressed();
        Assert.True(RunUntil(() => Active<HomeScreen>() != null));
        Assert.True(BackgroundManager.Instance.gameObject.activeSelf);
        Active<HomeScreen>().OnStartPressed();
        Assert.True(RunUntil(() => Active<GameScreen>() != null));
        Assert.False(BackgroundManager.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void TutorialFlagOptionColourLevelAndStroke()
    {
        Assert.False(TutorialManager.IsTutorialCompleted());
        TutorialManager.CompleteTutorial();
        Assert.True(TutorialManager.IsTutorialCompleted());

        ABTestOptionItem option = Engine.Placeholder("Option").AddComponent<ABTestOptionItem>();
        string picked = null;
        option.Initialise("group_b", code => picked = code);
        option.OnSelected();
        Image background = (Image)Field(option, "m_background");
        Assert.Equal(("group_b", Color.green), (picked, background.color));
        option.Deselect();
        Assert.Equal(Color.white, background.color);

        DrawingDataParse parse = Engine.Placeholder("DrawingDataParse").AddComponent<DrawingDataParse>();
        parse.LevelUp();
        parse.LevelUp();
        // Two LevelUp calls on a fresh parser give level 2.
        Assert.Equal(2, parse.GetCurrentLevel());

        List<Vector2> stroke = new List<Vector2> { new Vector2(0, 0), new Vector2(1, 0.5f), new Vector2(2, 0), new Vector2(3, 5), new Vector2(4, 0), new Vector2(6, 0) };
        // With tolerance 2, the endpoints (0,0) and (6,0) are kept. The point (3,5) lies 5 from
        // that line, so it is kept too. Against the line (0,0)-(3,5), the point (1,0.5) lies about
        // 0.6 away and (2,0) about 1.7 away. Against (3,5)-(6,0), the point (4,0) lies about 1.7
        // away. All three are under 2 and are dropped.
        Assert.Equal(new[] { stroke[0], stroke[3], stroke[5] }, DouglasPeucker.DouglasPeuckerReduction(stroke, 2.0));
    }
}
