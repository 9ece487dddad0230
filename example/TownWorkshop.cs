// The town's older pilot panel (Globals.ui_characterSelect, opened by the town's Pilots button):
// UI_CharacterSelect (pilots and skins from prefabs, Unlock Now) with its info sheet, the
// confirmation it asks through (UI_Confirm) and its stage list (UI_LevelSelect) with the quest
// overview that the list fills.
using System.Collections.Generic;
using UnityEngine;
using B = Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		static void OlderPilotPanel(Transform canvas, Transform ui, Globals globals)
		{
			UIAnimation anim = globals.uiAnimation;
			HubKit.Confirm(ui, canvas, anim).MainPanel.SetActive(false);

			UI_QuestOverview quests = HubKit.QuestOverview(canvas, anim);
			B.Fill(quests).gameObject.SetActive(false);

			var workshop = globals.ui_characterSelect = HubKit.New<UI_CharacterSelect>("PilotPanel", canvas);
			workshop.levelCat = Data.Levels; workshop.CharacterCatalog = Data.Pilots;
			workshop.UI_Animation = anim; workshop.UI_CharacterInfo = B.Fill(HubKit.New<UI_CharacterInfo>("CharacterInfo", canvas));
			workshop.UI_CharacterSelectPanel = workshop.gameObject;
			workshop.UI_PipSelectbutton = Prefabs.ByName["PipSelectButton"]; workshop.UI_PipSelectSkinbutton = Prefabs.ByName["PipSkinButton"];
			workshop.UI_Header = HubKit.Text("WorkshopTitle", workshop.transform);
			workshop.Btn_UnlockNow = HubKit.Button("UnlockNow", workshop.transform);
			workshop.UnlockMsg = "Unlock for {0} parts?";
			B.Fill(workshop);
			var stages = HubKit.New<UI_LevelSelect>("Stages", workshop.transform);
			stages.levelCat = Data.Levels; stages.ui_QuestOverview = quests; stages.HeaderTextField = workshop.UI_Header;
			List<LevelData> list = Data.Levels.GetLevelDataList();
			stages.ui_levelButtons = new UI_LevelButton[list.Count];
			for (int i = 0; i < list.Count; i++) B.Fill(stages.ui_levelButtons[i] = HubKit.LevelButton("Stage" + (i + 1), stages.transform, i));
			Btn("Pilots", canvas, workshop.ui_LoadCharacterSelect);
		}
	}
}
