using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using HedgehogTeam.EasyTouch;

// The start: loads the title scene, then turns each input line into what the engine and the
// plug-ins would do.
public static class Program {
	public static void Main(string[] args) {
		Scenes.Register(Array.IndexOf(args, "--debug") >= 0);
		Host.LoadScene("Title");
		string line;
		while ((line = Console.ReadLine()) != null)
			Commands.Run(line);
	}
}

// The input lines: wait S, tap X Y, drag X1 Y1 X2 Y2, press OBJECT METHOD [ARGS...], show.
public static class Commands {
	static readonly CultureInfo invariant = CultureInfo.InvariantCulture;
	// Where a finger pressing an NGUI button is, as EasyTouch sees it: off the grid.
	static readonly Vector2 offGrid = new Vector2(-50f, -50f);

	public static void Run(string line) {
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		try {
			if (words[0] == "wait" && words.Length == 2)
				Wait(Number(words[1]));
			else if (words[0] == "tap" && words.Length == 3)
				Tap(Point(words, 1));
			else if (words[0] == "drag" && words.Length == 5)
				Drag(Point(words, 1), Point(words, 3));
			else if (words[0] == "press" && words.Length >= 3)
				Press(words[1], words[2], words[3..]);
			else if (words[0] == "show" && words.Length == 1)
				Show();
			else
				Console.WriteLine("unknown line: " + line.Trim());
		} catch (Exception e) {
			// As Unity's console would: one line, and the game goes on.
			if (e is TargetInvocationException)
				e = e.InnerException;
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
		}
	}

	static float Number(string word) {
		return float.Parse(word, invariant);
	}

	static Vector2 Point(string[] words, int at) {
		return new Vector2(Number(words[at]), Number(words[at + 1]));
	}

	static void Wait(float seconds) {
		for (int i = (int)Math.Round(seconds / Host.FrameStep); i > 0; i--)
			Host.Frame();
	}

	static void Tap(Vector2 at) {
		EasyTouch.FireTouchStart(at);
		EasyTouch.FireTouchUp(at);
		Host.Frame();
	}

	// Down at from, moved to "to" over one second (a touch each frame), then up.
	static void Drag(Vector2 from, Vector2 to) {
		EasyTouch.FireTouchStart(from);
		int frames = (int)Math.Round(1f / Host.FrameStep);
		for (int i = 1; i <= frames; i++) {
			EasyTouch.FireTouchDown(from + (to - from) * ((float)i / frames));
			Host.Frame();
		}
		EasyTouch.FireTouchUp(to);
		Host.Frame();
	}

	// An NGUI button or slider: the finger goes down off the grid, the button calls its method on
	// the first component of the object that has it, the finger lifts.
	static void Press(string objectName, string methodName, string[] args) {
		GameObject go = Find(objectName);
		if (go == null) {
			Console.WriteLine("no active object named " + objectName);
			return;
		}
		foreach (MonoBehaviour component in go.GetComponents<MonoBehaviour>()) {
			foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)) {
				ParameterInfo[] parameters = method.GetParameters();
				if (method.Name != methodName || parameters.Length != args.Length)
					continue;
				object[] values = new object[args.Length];
				for (int i = 0; i < args.Length; i++) {
					Type type = parameters[i].ParameterType;
					values[i] = type.IsEnum ? Enum.Parse(type, args[i]) : Convert.ChangeType(args[i], type, invariant);
				}
				EasyTouch.FireTouchStart(offGrid);
				try {
					method.Invoke(component, values);
				} catch (TargetInvocationException e) {
					Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				}
				EasyTouch.FireTouchUp(offGrid);
				Host.Frame();
				return;
			}
		}
		Console.WriteLine(objectName + " has no public method " + methodName + " taking " + args.Length + " arguments");
	}

	// The first active object of that name, or of that name instantiated ("(Clone)").
	static GameObject Find(string name) {
		foreach (GameObject go in GameObject.FindObjectsOfType<GameObject>()) {
			if (go.name == name || go.name == name + "(Clone)")
				return go;
		}
		return null;
	}

	// The scene as text, a few lines.
	static void Show() {
		GameEngine ge = GameEngine.instance;
		if (Host.SceneName != "Gameplay" || ge == null) {
			TitleHelper title = TitleHelper.instance;
			bool button = title != null && title.facebookButton != null && title.facebookButton.activeInHierarchy;
			Console.WriteLine("scene " + Host.SceneName + (button ? " | facebook button" : ""));
			return;
		}
		Console.WriteLine("scene " + Host.SceneName + " | money " + ge.buildMoneyText.text + " | wave " + ge.waveNumber
			+ " | countdown " + ge.countdownSprite.spriteName + " | speed " + ge.spriteSpeed.spriteName
			+ " | map " + Pos(ge.anchorMap.localPosition)
			+ (ge.activeButtonUI >= 0 ? " | selected " + (TOWER_TYPE)ge.activeButtonUI : "")
			+ (ge.isGamePaused ? " | paused" : ""));

		// Active popups and menus, with their labels.
		DebugHelper dh = DebugHelper.instance;
		List<GameObject> panels = new List<GameObject> { ge.objectPopupSellUpgrade.gameObject, ge.objectPopupSellConfirm.gameObject,
			ge.objectPopupUpgradeConfirm.gameObject, ge.objectPopupNotEnoughMoney.gameObject, ge.goDonatePage, ge.endGameObjectMeter };
		if (dh != null)
			panels.AddRange(new[] { dh.mainMenu, dh.gameMenu, dh.npcMenu, dh.towerMenu });
		foreach (GameObject panel in panels) {
			if (!panel.activeInHierarchy)
				continue;
			StringBuilder text = new StringBuilder(panel.name + ":");
			if (dh != null && panel == dh.npcMenu)
				text.Append(" npc " + dh.npcCurrentlySelected + ";");
			if (dh != null && panel == dh.towerMenu)
				text.Append(" tower " + dh.towerCurrentlySelected + " level " + dh.towerLevelCurrentlySelected + ";");
			Labels(panel.transform, dh, text);
			Console.WriteLine(text);
		}

		StringBuilder line = new StringBuilder("towers:");
		foreach (TowerComponent tc in ge.towersList)
			line.Append(" " + tc.towerType + " " + Pos(tc.transform.localPosition) + " L" + (tc.GetTowerLevel() + 1) + " hp " + Num(tc.theTower.hp) + ";");
		Console.WriteLine(line);
		line = new StringBuilder("creeps:");
		foreach (CreepComponent cc in ge.creepsList)
			line.Append(" " + Unit(cc) + (cc.theCreep.speedBuffValue < 1f ? " slow" : "") + (cc.theCreep.wearCustomeDuration > 0f ? " costume" : "") + ";");
		Console.WriteLine(line);
		line = new StringBuilder("units:");
		foreach (CreepComponent cc in ge.npcsList)
			line.Append(" " + Unit(cc) + ";");
		line.Append(" builder " + Pos(ge.ahokCreepComponent.transform.localPosition));
		Console.WriteLine(line);
		line = new StringBuilder("queue:");
		foreach (TowerQueue tq in ge.towersQueueList)
			line.Append(" " + (TOWER_TYPE)tq.prefabNum + " " + Pos(tq.towerPos) + ";");
		Console.WriteLine(line);
	}

	// The texts of the active labels under t, the debug menu's selection labels left out.
	static void Labels(Transform t, DebugHelper dh, StringBuilder text) {
		if (!t.gameObject.activeInHierarchy)
			return;
		UILabel label = t.GetComponent<UILabel>();
		bool selection = dh != null && (Array.IndexOf(dh.npcLabels, label) >= 0 || Array.IndexOf(dh.towerLabels, label) >= 0 || Array.IndexOf(dh.towerLevelLabels, label) >= 0);
		if (label != null && !selection)
			text.Append(" " + label.name + "=" + label.text);
		for (int i = 0; i < t.childCount; i++)
			Labels(t.GetChild(i), dh, text);
	}

	static string Unit(CreepComponent cc) {
		return cc.creepType + " " + Pos(cc.transform.localPosition) + " hp " + Num(cc.theCreep.hp);
	}

	static string Pos(Vector2 p) {
		return "(" + Num(p.x) + ", " + Num(p.y) + ")";
	}

	static string Num(float f) {
		return f.ToString("0.#", invariant);
	}
}
