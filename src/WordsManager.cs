/*
 * Loads word pack data from a words server and indexes it alongside serialized word and pack
 * assets. Init subscribes to new-player events, builds lookup dictionaries from the serialized
 * arrays and requests words; each new player triggers another request. Server replies, cached or
 * fresh, go through ParseResponse. That method replaces the pack list and rebuilds the pack
 * dictionary keyed by inventory item code. Lookups return null for unknown keys. The gatcha
 * helpers pick the first pack of a given rarity that the player does not own yet.
 */
using Core.Utils;
using Evrario;
using Evrario.Market;
using Evrario.Utils;
using UnityEngine;
using System.Collections.Generic;
using DrawItServerObject;

/*
 * \brief Manages and retrieves words from the server
 */
public class WordsManager : MonoSingleton<WordsManager>, WordsServer.IDelegate
{
    // WORD PACK INVENTORY CATEGORY
    public const string WORDPACK_INVENTORY_CATEGORY = "word_packs";
    public const string RARITY_COMMON = "drawit_item_rarity_common_pack";
    public const string RARITY_RARE = "drawit_item_rarity_special_pack";

    [SerializeField] private WordAccessor[] m_wordAccessors;
    [SerializeField] private WordPackAccessor[] m_packAccessors;

    /// <summary>
    /// Replaced by a new instance on every fetch, with this manager as its delegate.
    /// </summary>
    private WordsServer m_wordsServer;

    /// <summary>
    /// Stays null until a response is parsed. GetFirstWordPackForGatchaWinRarity reads it without a
    /// check, so that method needs a parsed response first.
    /// </summary>
    private WordPacks m_wordPacks;

    private Dictionary<string, WordPacks.Pack> m_wordPackDict = new Dictionary<string, WordPacks.Pack>();
    private Dictionary<string, WordAccessor> m_wordAccessorDict = new Dictionary<string, WordAccessor>();
    private Dictionary<string, WordPackAccessor> m_packAccessorDict = new Dictionary<string, WordPackAccessor>();

    protected override void Init()
    {
        EvrarioEvents.NewPlayer += HandleNewPlayer;

        // The asset dictionaries are built before the fetch, so they are filled whenever the
        // server replies.
        ParseWordAccessorsToDict();
        ParseWordPackAccessorsToDict();
        FetchWords();
    }

    private void HandleNewPlayer(LanneVik.Player player)
    {
        FetchWords();
    }

    public void FetchWords()
    {
        m_wordsServer = new WordsServer(this);
        m_wordsServer.GetWords(0);
    }

    private void ParseWordAccessorsToDict()
    {
        m_wordAccessorDict.Clear();
        for (int i = 0; i < m_wordAccessors.Length; ++i)
        {
            WordAccessor entry = m_wordAccessors[i];
            // Dictionary.Add throws on a repeated key, so every serialized word needs a distinct,
            // non-null m_wordID.
            m_wordAccessorDict.Add(entry.m_wordID, entry);
        }
    }

    private void ParseWordPackAccessorsToDict()
    {
        m_packAccessorDict.Clear();
        for (int i = 0; i < m_packAccessors.Length; ++i)
        {
            WordPackAccessor entry = m_packAccessors[i];
            // The same rule applies to packs: serverName must be unique and non-null across
            // m_packAccessors.
            m_packAccessorDict.Add(entry.serverName, entry);
        }
    }

    /// <summary>
    /// Backed by server data, so it returns null until a response arrives and for any unknown code.
    /// </summary>
    public WordPacks.Pack GetPack(string invItemCode)
    {
        if (m_wordPackDict.ContainsKey(invItemCode))
        {
            return m_wordPackDict[invItemCode];
        }
        return null;
    }

    public WordAccessor GetWordAccessor(string wordID)
    {
        if (m_wordAccessorDict.ContainsKey(wordID))
        {
            return m_wordAccessorDict[wordID];
        }
        return null;
    }

    public WordPackAccessor GetPackAccessor(string name)
    {
        if (m_packAccessorDict.ContainsKey(name))
        {
            return m_packAccessorDict[name];
        }
        return null;
    }

    public WordPacks.Pack GetFirstCommonWordPackForGatchaWin()
    {
        return GetFirstWordPackForGatchaWinRarity(RARITY_COMMON);
    }

    public WordPacks.Pack GetFirstRareWordPackForGatchaWin()
    {
        return GetFirstWordPackForGatchaWinRarity(RARITY_RARE);
    }

    /// <summary>
    /// Walks the packs in server order and returns the first whose inventory item exists, has
    /// exactly this rarity ID and is not owned. For example, with packs A (common, owned), B (rare)
    /// and C (common, unowned), RARITY_COMMON returns C. It returns null when nothing matches.
    /// </summary>
    public WordPacks.Pack GetFirstWordPackForGatchaWinRarity(string rarity)
    {
        foreach (WordPacks.Pack pack in m_wordPacks.packs)
        {
            LanneVik.InventoryItem invItem = Evrario.Market.InventoryItemManager.Instance.GetInventoryItem(pack.inventoryItemCode);
            if (invItem != null && invItem.itemRarityID == rarity)
            {
                if (!Evrario.Market.InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(invItem))
                {
                    return pack;
                }
            }
        }
        return null;
    }

    private void ParseResponse(ResponseObjectHandler objHandler)
    {
        // Only the first hit is read, and it replaces the whole pack list rather than merging into
        // it.
        m_wordPacks = objHandler.GetHitFromIndex<WordPacks>(0);
        m_wordPackDict.Clear();
        foreach (WordPacks.Pack pack in m_wordPacks.packs)
        {
            // When inventory item codes repeat, the first pack is kept. The asset dictionaries, by
            // contrast, throw on duplicates.
            if (!m_wordPackDict.ContainsKey(pack.inventoryItemCode))
            {
                m_wordPackDict.Add(pack.inventoryItemCode, pack);
            }
        }
    }

    #region WordServer.IDelegate implementation

    /// <summary>
    /// Cached and fresh replies use the same parse, so a later fresh reply overwrites cached data.
    /// </summary>
    public void GetWordsCacheSuccess(Evrario.ResponseObjectHandler objHandler)
    {
        ParseResponse(objHandler);
    }

    public void GetWordsSuccess(Evrario.ResponseObjectHandler objHandler)
    {
        ParseResponse(objHandler);
    }

    /// <summary>
    /// A failure leaves any previously parsed packs in place.
    /// </summary>
    public void GetWordsFail()
    {

    }

    #endregion

}
