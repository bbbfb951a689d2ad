/*
 * Keeps a character's planets in numbered orbits. addSatellite takes the lowest free orbit or
 * opens one further out, spawns a Planet from the pool as a child, and sets its radius, speed and
 * colour from the slot, the skin and the owner. killPlanet and die both turn a planet into six
 * debris, despawn it and free its orbit, but only killPlanet reports the new count to
 * onPlanetCountChange.
 */
using System;
using System.Collections.Generic;
using Lean.Pool;
using UnityEngine;

public class SatelliteController : MonoBehaviour {
    public Action<int> onPlanetCountChange;

    // orbits are further apart than a planet's diameter (2), so own planets never touch
    public float baseRadius = 6f;
    public float orbitSpacing = 3.5f;

    // index = orbit; null = free orbit
    List<PlanetDie> _orbits = new List<PlanetDie> ();
    CharacterBehaviour _owner;
    int _skinIndex;

    void Awake () {
        _owner = GetComponentInParent<CharacterBehaviour> ();
    }

    public void addSatellite (bool isMerged) {
        // Example: orbits [A, free, C] give slot 1 at radius 6 + 1 × 3.5 = 9.5; with no free
        // orbit, a fourth opens at 16.5.
        int slot = _orbits.IndexOf (null);
        if (slot < 0) {
            slot = _orbits.Count;
            _orbits.Add (null);
        }
        var planet = LeanPool.Spawn (PoolManager.instance.getPrefab ("Planet"), transform.position, Quaternion.identity, transform);
        var orbit = planet.GetComponent<OrbitalMovement> ();
        orbit.initializeOrbit (baseRadius + slot * orbitSpacing, -220f * SkinLoader.skinArray[_skinIndex].rotationSpeedMod, _owner.signatureColor);
        orbit.setSafeCharacter (_owner);
        _orbits[slot] = orbit.planetDie;
        notifyCount ();
    }

    public void killPlanet (PlanetDie planet) {
        removePlanet (planet);
        notifyCount ();
    }

    // the whole character dies: its planets go without a count change
    public void die () {
        // The loop walks a copy because removePlanet writes into _orbits, which would break a
        // foreach over the list itself.
        foreach (var planet in _orbits.ToArray ()) {
            if (planet != null) {
                removePlanet (planet);
            }
        }
    }

    public void toggleColliders (bool isOn) {
        foreach (var planet in _orbits) {
            if (planet != null) {
                planet.toggleCollider (isOn);
            }
        }
    }

    public int getPlanetCount () {
        int count = 0;
        // Freed orbits stay as null entries, so outer planets keep their radii and the list never
        // shrinks.
        foreach (var planet in _orbits) {
            if (planet != null) {
                count++;
            }
        }
        return count;
    }

    // a locked skin (only previewed) gives its planets nothing
    public void hasSpecialPlanets (int skinIndex, bool isUnlocked) {
        _skinIndex = isUnlocked ? skinIndex : 0;
    }

    void removePlanet (PlanetDie planet) {
        planet.spawnDebris (6);
        LeanPool.Despawn (planet.gameObject);
        _orbits[_orbits.IndexOf (planet)] = null;
    }

    void notifyCount () {
        if (onPlanetCountChange != null) {
            onPlanetCountChange (getPlanetCount ());
        }
    }
}
