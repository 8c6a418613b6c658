/*
 * Holds tables of flag sprite names and player texture names, shared through one lazily created
 * instance, and a helper that loads the game scene.
 */
using UnityEngine;
using System;

public class GameConstants : UnityEngine.Object
{
    static GameConstants instance;

    string[] flagsFilenames;
    /// <summary>
    /// This table is indexed by flag number and runs parallel to the 14 flag names; some names
    /// repeat.
    /// </summary>
    string[] chibiTextureFilenames = new string[]{"chibi8", "chibi6", "chibi2", "chibi4", "chibi1", "chibi5", "chibi9","chibi6", "chibi7", "chibi3", "chibi9", "chibi0", "chibi2", "chibi2"};
    string[] fallbackChibiTextureFilenames = new string[]{"chibi0", "chibi1"};

    protected GameConstants()
    {
	    flagsFilenames = new string[]{"chech-flag.png", "china-flag.png", "germany-flag.png","great-britan-flag.png", "japan-flag.png", "romanian-flag.png", "russia-flag.png","south-corea-flag.png", "sweeden-flag.png", "united-states-flag.png", 
			"france-flag.png", "italy-flag.png", "poland-flag.png", "spain-flag.png"};
    }

    public static GameConstants Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameConstants();
            }
            return instance;
        }
    }

    public string[] FlagsFilenames
    {
        get
        {
            return flagsFilenames;
        }
    }

    public string FlagFilename(int flag)
    {
        return flagsFilenames[flag];
    }

    public Texture PlayerTextureForFlag(int flag, bool needFallback)
    {
        // A flag outside the table is clamped to the first or last entry, whereas FlagFilename
        // indexes the array directly.
        flag = Mathf.Clamp(flag, 0, chibiTextureFilenames.Length - 1);
        string filePath = chibiTextureFilenames[flag];
        // Takes the first fallback name that differs from the chosen one, so flag 4 (chibi1) falls
        // back to chibi0 and flag 11 (chibi0) falls back to chibi1.
        if (needFallback) {
            foreach (string otherFilePath in fallbackChibiTextureFilenames) {
                if (filePath != otherFilePath) {
                    filePath = otherFilePath;
                    break;
                }
            }
        }
        return Resources.Load (filePath) as Texture;
    }

    public void LoadGameScene()
    {
        Application.LoadLevel ("ArcherySceen3");
    }
}
