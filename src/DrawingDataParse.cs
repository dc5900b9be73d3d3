/*
 * Builds the word pairs for a round from the player's owned word packs, loads the stored drawings
 * for those words and hands them out one at a time. GetWordPairsForThisGame fills
 * m_wordPairsThisLevel, and LoadDataForLevel takes its first 15 pairs and starts one LoadSync
 * coroutine per word. Each coroutine appends one list of drawings to m_data and counts toward the
 * load-finished event. GetData and GetNewDrawingForWord then find the list whose first drawing
 * matches a word and step through it with one saved index shared by all words. ReadJsonWriteBinary
 * is the offline step that writes the binary resources LoadSync reads, and the player level is a
 * separate PlayerPrefs counter.
 */
using Core.Utils;
using DrawItServerObject;
using static DrawItServerObject.WordPacks;
using Evrario;
using Evrario.Market;
using LanneVik;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class DrawingDataParse : MonoBehaviour
{
    /// <summary>
    /// Holds the two candidate words of one round; the fields are public and are overwritten in
    /// place when forced pack words are added back.
    /// </summary>
    public class WordPair
    {
        public WordPair(string _one, string _two)
        {
            word1 = _one;
            word2 = _two;
        }

        public string word1;
        public string word2;
    }

    /// <summary>
    /// Pairs a word with a random weight so that sorting on the weight gives a usage-biased
    /// shuffle.
    /// </summary>
    public class WordSort
    {
        public WordSort(string _word, float _weight)
        {
            word = _word;
            weight = _weight;
        }

        public string word;
        public float weight;
    }

    private const int WORD_PAIRS_FOR_GAME = 15;
    private const int WORDS_FOR_GAME = 30;

    /// <summary>
    /// One inner list per loaded word, appended in the order loads finish, so it need not follow
    /// the pair order; lookups match on the word of the first drawing in each inner list.
    /// </summary>
    public List<List<DataSet>> m_data = new List<List<DataSet>>();
    private List<WordPair> m_wordPairsThisLevel;
    public static DrawingDataParse Instance;

    /// <summary>
    /// Counts finished LoadSync coroutines against m_loadNeeded, which Load resets before starting
    /// each batch.
    /// </summary>
    private int m_loadCount;
    private int m_loadNeeded;

    private void Awake()
    {
        // Only the first instance becomes Instance; later instances are left in place but never
        // referenced through it.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public int GetCurrentLevel()
    {
        // Level is stored in PlayerPrefs, so it persists between sessions and starts at 0.
        return PlayerPrefs.GetInt("PLAYER_LEVEL", 0);
    }

    public void LevelUp()
    {
        PlayerPrefs.SetInt("PLAYER_LEVEL", GetCurrentLevel() + 1);
    }

    private static int SortWords(WordSort p1, WordSort p2)
    {
        return p1.weight.CompareTo(p2.weight);
    }

    public void GetWordPairsForThisGame()
    {
        List<WordSort> lowestIndexList = new List<WordSort>();
        if (m_wordPairsThisLevel == null)
        {
            m_wordPairsThisLevel = new List<WordPair>();
        }
        m_wordPairsThisLevel.Clear();

        System.Random ran = new System.Random();

        string currentWordPackToInclude = SaveDataManager.GetString("MUST_INCLUDE_WORD_PACK_CODE", string.Empty);
        string currentWordPackToIncludeForSpinAgain = SaveDataManager.GetString("MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN", string.Empty);

        List<InventoryItem> items = InventoryItemManager.Instance.GetInventoryItemsByCategory("word_packs");
        for (int x = 0; x < items.Count; x++)
        {//Loop through each word pack the player owns
            InventoryItem item = items[x];

            if (InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
            {
                Pack pack = WordsManager.Instance.GetPack(item.code);
                if (pack != null)
                {
                    // Words from the two forced packs are left out here so they cannot also show
                    // up in a random pair before being added back below.
                    if (pack.inventoryItemCode != currentWordPackToInclude && pack.inventoryItemCode != currentWordPackToIncludeForSpinAgain)
                    {
                        for (int i = 0; i < pack.constantNames.Length; i++)
                        {
                            int numUsed = SaveDataManager.GetInt("TIMES_WORD_USED_", pack.constantNames[i], 0) + 1;
                            // Weight is (times used + 1) times a random value in [0,1), so a word
                            // used 3 times falls in [0,4) while an unused word falls in [0,1);
                            // after the ascending sort, less-used words tend to come first.
                            lowestIndexList.Add(new WordSort(pack.constantNames[i], numUsed * (float)ran.NextDouble()));
                        }
                    }
                }
            }
        }

        if (lowestIndexList.Count > 0)
        {
            // Adjacent entries of the sorted list become pairs: entries 0 and 1, then 2 and 3, and
            // so on, until t reaches 30 words, which is 15 pairs, or the list runs out.
            lowestIndexList.Sort(SortWords);

            int index = 0;
            string previousWord = string.Empty;
            string nextWord = string.Empty;

            int addedToListCount = WORDS_FOR_GAME;
            int t = 0;
            while (t < addedToListCount && index + 1 < lowestIndexList.Count)
            {
                if (lowestIndexList[index].word != previousWord && lowestIndexList[index].word != nextWord && lowestIndexList[index + 1].word != previousWord && lowestIndexList[index + 1].word != nextWord)
                {

                    m_wordPairsThisLevel.Add(new WordPair(lowestIndexList[index].word, lowestIndexList[index + 1].word));

                    t += 2;

                }
                index += 2;
            }

            int count = 0;

            //Add back any words to ensure they are in the top pairs
            if (!string.IsNullOrEmpty(currentWordPackToIncludeForSpinAgain))
            {
                // The spin-again pack goes first: its first two words replace word1 of pairs 0 and
                // 1, and count moves past them so the other forced pack uses the next two pairs.
                Pack pack = WordsManager.Instance.GetPack(currentWordPackToIncludeForSpinAgain);

                WordPair wordPairA = m_wordPairsThisLevel[count];
                wordPairA.word1 = pack.constantNames[0];
                count++;

                wordPairA = m_wordPairsThisLevel[count];
                wordPairA.word1 = pack.constantNames[1];
                count++;
            }

            if (!string.IsNullOrEmpty(currentWordPackToInclude))
            {
                Pack pack = WordsManager.Instance.GetPack(currentWordPackToInclude);

                // With both packs set this writes pairs 2 and 3; with only this pack set it writes
                // pairs 0 and 1.
                WordPair wordPairA = m_wordPairsThisLevel[count];
                wordPairA.word1 = pack.constantNames[0];
                count++;

                wordPairA = m_wordPairsThisLevel[count];
                wordPairA.word1 = pack.constantNames[1];
                count++;
            }

            //Then remove
            SaveDataManager.SetString("MUST_INCLUDE_WORD_PACK_CODE", string.Empty);
            SaveDataManager.SetString("MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN", string.Empty);
        }
    }

    public WordPair GetWordPair(int index)
    {
        // Wraps the index past the end by subtracting the count, e.g. with 15 pairs index 32
        // becomes 17 and then 2; after the tutorial load there is one pair, so every index returns
        // it.
        while (index >= m_wordPairsThisLevel.Count)
        {
            index -= m_wordPairsThisLevel.Count;
            Debug.Log("Index over word count");
        }
        return m_wordPairsThisLevel[index];
    }

    /// <summary>
    /// Replaces the round with a single fixed pair for the tutorial.
    /// </summary>
    public void LoadInterativeTutorialData(string word1, string word2)
    {
        if (m_wordPairsThisLevel == null)
        {
            m_wordPairsThisLevel = new List<WordPair>();
        }
        m_wordPairsThisLevel.Clear();
        m_wordPairsThisLevel.Add(new WordPair(word1, word2));
    }

    public void LoadDataForLevel()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
        GetWordPairsForThisGame();

        List<string> filesToLoad = new List<string>();

        // Only the first 15 pairs are loaded, two words each, so 30 loads are started.
        for (int i = 0, counter = WORD_PAIRS_FOR_GAME; i < counter; i++)
        {
            WordPair wordPair = GetWordPair(i);
            filesToLoad.Add(wordPair.word1);
            filesToLoad.Add(wordPair.word2);
        }

        Load(filesToLoad);
    }

    public void Convert()
    {
        ReadJsonWriteBinary();
    }

    public void Load(List<string> fileNames)
    {
        m_loadCount = 0;
        // Load passes false for checkAlreadyInFiles, so every name is loaded even if m_data
        // already holds it.
        m_loadNeeded = fileNames.Count;
        for (int i = 0; i < fileNames.Count; i++)
        {
            LoadFiles(fileNames[i], false);
        }
    }

    public void ReadJsonWriteBinary()
    {
        List<DataSet> dataSets = new List<DataSet>();

        string path = Path.Combine(Application.dataPath, "JsonData/");
        DirectoryInfo folder = new DirectoryInfo(path);

        FileInfo[] fileInfo = folder.GetFiles("*.json");
        foreach (FileInfo info in fileInfo)
        {
            path = Path.Combine(Application.dataPath, "JsonData/");
            dataSets = new List<DataSet>();
            if (File.Exists(path + info.Name))
            {
                string dataAsJson = File.ReadAllText(path + info.Name);
                dataSets = JsonConvert.DeserializeObject<List<DataSet>>(dataAsJson);
                // The full JSON list is also appended to m_data, so m_data holds these sets after
                // a conversion run.
                m_data.Add(dataSets);
            }
            else
            {
                Debug.Log("File: " + info.Name + ".json wasnt found.");
                // A missing file stops the whole run, so files after it are not converted.
                return;
            }

            List<DataSet> drawingDataForTheRequestedObject = new List<DataSet>();
            int numNeeded = 40;
            for (int i = 0; i < dataSets.Count; i++)
            {
                // Keeps only the first 40 drawings marked recognized; fewer than 40 is logged as
                // an error but still written.
                if (numNeeded > 0 && dataSets[i].recognized)
                {
                    drawingDataForTheRequestedObject.Add(dataSets[i]);
                    numNeeded--;
                }
            }
            Debug.Log(info.Name + ": " + drawingDataForTheRequestedObject.Count);
            if (drawingDataForTheRequestedObject.Count < 40)
            {
                Debug.LogError(info.Name + ": " + drawingDataForTheRequestedObject.Count);
            }

            // Drops the five characters of ".json" so the output name matches the word passed to
            // LoadSync.
            string nameWithoutJSON = info.Name.Remove(info.Name.Length - 5);
            path = Path.Combine(Application.dataPath, "Resources/BinData/" + nameWithoutJSON + ".txt");
            FileStream stream = File.Create(path);
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                formatter.Serialize(stream, drawingDataForTheRequestedObject);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.LogError("Failed to serialize. Reason: " + e.Message);
            }
            finally
            {
                stream.Close();
            }
        }
    }

    private IEnumerator LoadSync(string type)
    {
        List<DataSet> drawingDataForTheRequestedObject = new List<DataSet>();
        Stream stream = null;

        // The asset is looked up as BinData/<word>, so each word must have a file of that exact
        // name.
        ResourceRequest request = Resources.LoadAsync<TextAsset>("BinData/" + type);

        // Polls once per frame until the async load finishes, keeping the load off the calling
        // frame.
        while (!request.isDone)
        {
            yield return 0;
        }

        if (request.asset != null)
        {
            try
            {
                TextAsset textAsset = request.asset as TextAsset;
                stream = new MemoryStream(textAsset.bytes);

                BinaryFormatter formatter = new BinaryFormatter();
                drawingDataForTheRequestedObject = formatter.Deserialize(stream) as List<DataSet>;

                m_data.Add(drawingDataForTheRequestedObject);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        // The count goes up even when the asset is missing or fails to deserialize, so a bad file
        // still lets the finish event fire.
        m_loadCount++;
        if (m_loadCount >= m_loadNeeded)
        {//If the data has been load for all the drawings, for this level, then send out GameEvent.
            GameEvents.SendLoadFinished();
        }
    }

    public void LoadFiles(string type, bool checkAlreadyInFiles)
    {
        bool objectTypeAlreadyLoaded = false;

        if (checkAlreadyInFiles)
        {
            // Scans every loaded list for any drawing with this word; the break only leaves the
            // inner loop, and the outer check skips the rest.
            for (int h = 0; h < m_data.Count; h++)
            {
                if (!objectTypeAlreadyLoaded)
                {
                    for (int j = 0; j < m_data[h].Count; j++)
                    {
                        if (m_data[h][j].word == type)
                        {
                            objectTypeAlreadyLoaded = true;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            objectTypeAlreadyLoaded = false;
        }

        if (!objectTypeAlreadyLoaded)
        {
            StartCoroutine(LoadSync(type));
        }
    }

    public DataSet GetData(ref AutoDrawingPlayer.PlayerConfig config)
    {
        WordPair wordPair = GetWordPair(config.currentWordIndex);
        string currentWord = wordPair.word1;
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        if (!settings.gameplay.singleWordOption)
        {
            // Range(0, 101) returns 0 to 100, so 51 of the 101 values pick word1 and 50 pick
            // word2.
            currentWord = UnityEngine.Random.Range(0, 101) <= 50 ? wordPair.word1 : wordPair.word2;
        }

        /// Loop through the words that have been loaded
        for (int i = 0; i < m_data.Count; i++)
        {
            /// Get the drawing type that matches the current level of play
            if (m_data[i][0].word == currentWord)
            {
                /// Get the next drawing from the chosen drawing type
                int currentIndex = SaveDataManager.GetInt("CURRENT_WORD_INDEX", 0);
                // The stored index is moved forward before use, so from the default 0 the first
                // drawing returned is index 1; with a list of 6, a stored 5 becomes 6 and wraps to
                // 0.
                currentIndex++;
                if (currentIndex >= m_data[i].Count)
                {
                    currentIndex = 0;
                }

                // This one index is shared across all words and also by GetNewDrawingForWord, so
                // switching words continues from the last position instead of starting again.
                SaveDataManager.SetInt("CURRENT_WORD_INDEX", currentIndex);
                return m_data[i][currentIndex];
            }
        }

        // When no loaded list matches the chosen word, the first drawing of the first loaded list
        // is returned instead.
        return m_data[0][0];
    }

    /// <summary>
    /// Same stepping as GetData, keyed by the word of the given drawing, but returns null when that
    /// word is not loaded.
    /// </summary>
    public DataSet GetNewDrawingForWord(DataSet wordData)
    {
        /// Loop through the words that have been loaded
        for (int i = 0; i < m_data.Count; i++)
        {
            /// Get the drawing type that matches the current level of play
            if (m_data[i][0].word == wordData.word)
            {
                /// Get the next drawing from the chosen drawing type
                int currentIndex = SaveDataManager.GetInt("CURRENT_WORD_INDEX", 0);
                currentIndex++;
                if (currentIndex >= m_data[i].Count)
                {
                    currentIndex = 0;
                }

                SaveDataManager.SetInt("CURRENT_WORD_INDEX", currentIndex);
                return m_data[i][currentIndex];
            }
        }

        return null;
    }
}
