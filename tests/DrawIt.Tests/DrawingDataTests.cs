/*
 * Checks how drawings go from JSON to binary resources and onto the screen, and how word pairs and
 * drawings are picked for a round. The converter test works on a temporary copy of the assets,
 * with Application's private data path pointed at that copy. The finally block puts the path back
 * and deletes the copy even when an assertion fails, so later tests see the real assets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Utils;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class DrawingDataTests : GameTest
{
    [Fact]
    public void ConvertWritesTheFirstFortyRecognisedDrawingsThatARoundReadsBack()
    {
        string assets = Application.dataPath;
        string copy = Path.Combine(Path.GetTempPath(), "drawit-assets-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(copy, "Resources", "BinData"));
        Directory.CreateDirectory(Path.Combine(copy, "JsonData"));
        // Only JsonData is copied; Convert writes into the empty BinData folder made above.
        Array.ForEach(Directory.GetFiles(Path.Combine(assets, "JsonData")), f => File.Copy(f, Path.Combine(copy, "JsonData", Path.GetFileName(f))));
        JArray two = JArray.Parse(File.ReadAllText(Path.Combine(assets, "JsonData", "apple.json")));
        JArray many = new JArray();
        // 45 drawings alternate between the first two in apple.json; each gets its index as
        // key_id, and every one except index 3 is marked recognised.
        for (int i = 0; i < 45; i++)
        {
            JObject drawing = (JObject)two[i % 2].DeepClone();
            drawing["key_id"] = i.ToString();
            drawing["recognized"] = i != 3;
            many.Add(drawing);
        }
        File.WriteAllText(Path.Combine(copy, "JsonData", "apple.json"), many.ToString());
        SetStatic(typeof(Application), "s_dataPath", copy);
        try
        {
            DrawingDataParse parse = Engine.Placeholder("DrawingDataParse").AddComponent<DrawingDataParse>();
            parse.Convert();
            // Every other category must convert byte for byte as in the shipped BinData; apple.txt
            // is left out because its source was replaced.
            foreach (string file in Directory.GetFiles(Path.Combine(assets, "Resources", "BinData")).Where(f => !f.EndsWith("apple.txt")))
            {
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(copy, "Resources", "BinData", Path.GetFileName(file))));
            }

            parse.m_data.Clear();
            parse.LoadFiles("apple", false);
            Run(0.1f);
            // The first forty recognised drawings are indices 0 to 40 without 3: 41 indices minus
            // the unrecognised one, so indices 41 to 44 are dropped.
            Assert.Equal(Enumerable.Range(0, 41).Where(i => i != 3).Select(i => i.ToString()), parse.m_data.Single().Select(d => d.key_id));
        }
        finally
        {
            SetStatic(typeof(Application), "s_dataPath", assets);
            Directory.Delete(copy, true);
        }
    }

    [Fact]
    public void DrawStringDrawsOneScaledLinePerStrokeInPlaceOfTheLastDrawing()
    {
        DrawStringData data = Engine.Placeholder("DrawStringData").AddComponent<DrawStringData>();
        // Each stroke is an [xs, ys] pair divided by the scale, so x 0, 100, 255 with y 0, 50, 100
        // becomes (0,0), (1,0.5), (2.55,1).
        SetField(data, "m_scale", 100f);
        data.DrawString("[[[0,50],[100,200]]]");
        data.DrawString("[[[0,100,255],[0,50,100]],[[10],[20]]]");

        LineRenderer[] lines = ((Transform)Field(data, "m_drawingContainer")).GetComponentsInChildren<LineRenderer>();
        // Both lines come from the second drawing's two strokes; the first drawing's line is gone.
        Assert.Equal(2, lines.Length);
        Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(1, 0.5f, 0), new Vector3(2.55f, 1, 0) }, Enumerable.Range(0, lines[0].positionCount).Select(lines[0].GetPosition));
        Assert.Equal(new Vector3(0.1f, 0.2f, 0), lines[1].GetPosition(0));
    }

    [Fact]
    public void ForcedPacksLeadTheWordPairsAndDrawingsShareOneIndex()
    {
        Boot();
        DrawingDataParse parse = DrawingDataParse.Instance;
        MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoInventoryTransaction("pack_animals", 1);
        MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoInventoryTransaction("pack_food", 1);
        // With food as the spin-again pack and animals as the must-include pack, pairs 0 and 1
        // lead with food words and pairs 2 and 3 with animal words. These are words[0], [2], [4]
        // and [6].
        SaveDataManager.SetString(BucketWords.MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN, "pack_food");
        SaveDataManager.SetString(BucketWords.MUST_INCLUDE_WORD_PACK_CODE, "pack_animals");
        parse.GetWordPairsForThisGame();

        string[] words = Enumerable.Range(0, 15).SelectMany(i => new[] { parse.GetWordPair(i).word1, parse.GetWordPair(i).word2 }).ToArray();
        Assert.Equal(new[] { "pizza", "banana", "lion", "pig" }, new[] { words[0], words[2], words[4], words[6] });
        string[] forced = WordsManager.Instance.GetPack("pack_food").constantNames.Concat(WordsManager.Instance.GetPack("pack_animals").constantNames).ToArray();
        Assert.Equal(4, words.Count(forced.Contains)); // the owned forced packs give no random words
        Assert.Equal(30, words.Distinct().Count());
        // Both keys must hold empty strings afterwards; a missing key would return the default x
        // instead.
        Assert.Empty(SaveDataManager.GetString(BucketWords.MUST_INCLUDE_WORD_PACK_CODE, "x") + SaveDataManager.GetString(BucketWords.MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN, "x"));
        // Fifteen pairs are kept and the index wraps, so indices 2, 17 and 32 give the same pair.
        Assert.Same(parse.GetWordPair(2), parse.GetWordPair(17));
        Assert.Same(parse.GetWordPair(2), parse.GetWordPair(32));
        SaveDataManager.SetString(BucketWords.MUST_INCLUDE_WORD_PACK_CODE, "pack_animals");
        // With only the must-include key set, its pack leads from pair 0.
        parse.GetWordPairsForThisGame();
        Assert.Equal("lion", parse.GetWordPair(0).word1);
        Assert.Equal("pig", parse.GetWordPair(1).word1);

        DrawItGameSettingsManager.Instance.GetGameSettings().gameplay.singleWordOption = true;
        parse.LoadInterativeTutorialData("apple", "sock");
        parse.m_data.Clear();
        parse.Load(new List<string> { "apple", "sock" });
        Run(0.1f);
        List<DataSet> apple = parse.m_data.First(d => d[0].word == "apple");
        List<DataSet> sock = parse.m_data.First(d => d[0].word == "sock");
        AutoDrawingPlayer.PlayerConfig config = new AutoDrawingPlayer.PlayerConfig();
        // With the tutorial words loaded, GetData gives apple's second drawing.
        Assert.Same(apple[1], parse.GetData(ref config));
        Assert.Same(sock[0], parse.GetNewDrawingForWord(sock[1])); // the index moved on from apple's and wrapped
        // The sock lookup leaves the tutorial read of apple unchanged.
        Assert.Same(apple[1], parse.GetData(ref config));
        parse.LoadInterativeTutorialData("whale", "sock");
        Assert.Same(parse.m_data[0][0], parse.GetData(ref config)); // a word not loaded
        // A word with no loaded drawings gives null here rather than a fallback drawing.
        Assert.Null(parse.GetNewDrawingForWord(new DataSet { word = "whale" }));
    }
}
