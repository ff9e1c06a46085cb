/*
 * Keeps the saved games in savedGames.gd under the persistent data path. Load throws on a file it
 * cannot read; MainMenuScript catches that and starts over.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

public static class SaveLoad {

	public static List<Game> savedGames = new List<Game>();

	static string FilePath {
		get { return Application.persistentDataPath + "/savedGames.gd"; }
	}

	public static void Save() {
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream file = File.Create(FilePath))
			new DataContractSerializer(typeof(List<Game>)).WriteObject(file, savedGames);
	}

	public static void Load() {
		if (File.Exists(FilePath)) {
			using (FileStream file = File.OpenRead(FilePath))
				savedGames = (List<Game>)new DataContractSerializer(typeof(List<Game>)).ReadObject(file);
		}
	}
}
