/*
 * Keeps the save data as text files with one value per line, one file per slot 1..3 under the
 * persistent data path, and stays loaded across scenes. whatToSave is the buffer that Saving
 * writes, and saves holds what ReadData last read. GetInt and GetFloat parse from saves, so a
 * value set in whatToSave is visible to them only after Saving and then ReadData. Start creates or
 * pads each slot file, then leaves slot 1 loaded in both arrays.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class GlobalSave : MonoBehaviour{
    public string[] whatToSave, saves;


    public GlobalSave myPrefab;
    public String playerDataPath;


    void Start()
    {
        for (int i = 3; i > 0; i--)
        {
            // Each slot starts from the defaults, so it takes no values from the slot before.
            Array.Copy(myPrefab.whatToSave, whatToSave, whatToSave.Length);
            bool fileExists = File.Exists(Application.persistentDataPath + "/savedGames" + i.ToString() + ".gd");
            if (!fileExists)
            {
                FileStream file = System.IO.File.Create(Application.persistentDataPath + "/savedGames" + i.ToString() + ".gd");
                file.Close();
                playerDataPath = Application.persistentDataPath + "/savedGames" + i.ToString() + ".gd";
                Saving();
            }
            playerDataPath = Application.persistentDataPath + "/savedGames" + i.ToString() + ".gd";
            string[] lines = System.IO.File.ReadAllLines(playerDataPath);
            if (lines.Length < saves.Length)
            {
                ReadData();
                for (int e = 0; e < System.IO.File.ReadAllLines(playerDataPath).Length; e++)
                {
                    whatToSave[e] = saves[e];
                }
                Saving();
            }
            
        }

        ReadData();
        for (int i = 0; i < whatToSave.Length; i++)
        {
            whatToSave[i] = saves[i];
        }
        DontDestroyOnLoad(this);
    }

    public void ResetSave()
    {
        for (int i = 0; i < whatToSave.Length; i++)
        {
            whatToSave[i] = myPrefab.whatToSave[i];
            Saving();
        }
    }


      
    public float GetFloat(int SlotNumberInSaves)
    {
        return float.Parse(saves[SlotNumberInSaves]);
    }
    public int GetInt(int SlotNumberInSaves)
    {
        return int.Parse(saves[SlotNumberInSaves]);
    }

    public void Saving()
    {
        StreamWriter writer = new StreamWriter(playerDataPath);
        for (int i = 0; i < whatToSave.Length; i++)
        {
            writer.WriteLine(whatToSave[i]);
        }
        writer.Flush();
        writer.Close();
       
    }

    public void ReadData()
    {
        StreamReader reader = new StreamReader(playerDataPath);
        for (int i = 0; i < saves.Length; i++)
        {
            saves[i] = reader.ReadLine();
            
            
        }
        reader.Close();
    }

    /// <summary>
    /// Switches to slot N and loads it into both arrays.
    /// </summary>
    public void ChangeDataPath(int slotNumber)
    {
        playerDataPath = Application.persistentDataPath + "/savedGames"+slotNumber.ToString()+".gd";
        ReadData();
        for (int i = 0; i < whatToSave.Length; i++)
        {
            whatToSave[i] = saves[i];
        }
    }
}
