// The start: does Unity's part for the game's scripts. It builds the scenes (Scenes.cs) on the
// stand-in engine, starts in Menu, and reads typed lines: "click Play", "look", or axes to hold
// and a number of fixed steps to run, such as "Horizontal=1 Fire1=1 20".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Register();
SceneManager.LoadScene("Menu", LoadSceneMode.Single);
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (line.Trim() == "click Play")
    {
        var menu = Engine.Objects.Select(o => o.GetComponent<MenuController>()).FirstOrDefault(m => m != null);
        if (menu != null) menu.ClickedPlay();
        else Console.WriteLine("There is no Play button in " + Engine.Scene);
    }
    else if (line.Trim() == "look")
    {
        foreach (var o in Engine.Objects)
        {
            var sprite = o.GetComponent<SpriteRenderer>();
            Console.WriteLine($"{o.name} ({o.transform.position.x:0.00}, {o.transform.position.y:0.00}){(sprite == null ? "" : sprite.enabled ? " shown" : " hidden")}");
        }
    }
    else if (words.Length > 0 && int.TryParse(words[^1], out int steps) && Hold(words[..^1]))
    {
        for (int i = 0; i < steps; i++) Engine.Step();
        Console.WriteLine(Status());
    }
    else
    {
        Console.WriteLine("Not understood, skipped: " + line);
    }
}

/// <summary>Holds the axes named as Axis=value, every other at 0; false if a word is not of that form.</summary>
static bool Hold(string[] words)
{
    var axes = new Dictionary<string, float>();
    foreach (var word in words)
    {
        var parts = word.Split('=');
        if (parts.Length != 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) return false;
        axes[parts[0]] = value;
    }
    Engine.Axes.Clear();
    foreach (var axis in axes) Engine.Axes[axis.Key] = axis.Value;
    return true;
}

static string Status()
{
    var status = Engine.Scene;
    var player = GameObject.FindGameObjectWithTag("Player");
    if (player)
    {
        var p = player.transform.position;
        var w = player.GetComponent<WeaponScript>();
        status += $" player ({p.x:0.00}, {p.y:0.00}) health {player.GetComponent<HealthScript>().getHealth()}"
            + $" weapon {w.WeaponSprite.GetComponent<SpriteRenderer>().sprite?.name} weapons {w.GetWeapons()} pistol {w.GetAmmoPistol()}"
            + $" shotgun {w.GetAmmoShotgun()} stars {w.GetAmmoStars()} bricks {w.GetNumBricks()}";
    }
    else
    {
        status += " no player";
    }
    var label = Engine.Objects.Select(o => o.GetComponent<Text>()).FirstOrDefault(t => t != null);
    return label == null ? status : status + " | " + label.text;
}
