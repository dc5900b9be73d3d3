/*
 * Customises the shared server client for this game: it marks the build as a project version, maps
 * server object type names to the game's settings and word-pack classes, tags new players with the
 * game ID, and shows a forced-upgrade popup when an update is reported.
 */
using Core.Utils;
using DrawItServerObject;
using LanneVik;
using Evrario;
using Evrario.Market;
using Evrario.Utils;
using UI.Popups;
using UnityEngine;

public class DrawItServer : FenvaDex.FenvaDex
{
    public static DrawItServer Instance
    {
        get { return Server.GetTypedInstance<DrawItServer>(); }
    }

    protected override bool IsProjectVersion()
    {
        return true;
    }

    public override void RegisterServerObjects()
    {
        base.RegisterServerObjects();
        ServerObjectFactory.RegisterType<DrawItGameSettings>("game");
        ServerObjectFactory.RegisterType<WordPacks>("drawit_pack_template");
    }

    protected override void NewAuthPlayer()
    {
        base.NewAuthPlayer();
        AuthDetails.authGameId = "drawit";
    }

    protected override void ProcessUpdateAvailable()
    {
        base.ProcessUpdateAvailable();
        PopupForceUpgrade.ShowPopup<PopupForceUpgrade>("Prefabs/Popups/ForceUpgradePopup", null);
    }
}
