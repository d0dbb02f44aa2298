// The game's airplanes (J10-J12) as host prefabs, in hangar order, with the weapons every hangar
// slot carries: one free, one bought with money, one rented with coins, one sold through billing.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Store id of the airplane sold through billing (the stand-in never sells it).</summary>
        public const string RaptorStoreID = "airplane_raptor";

        /// <summary>
        /// PlaneManager.airplanes and airplanesInfos, index-aligned (index = hangar slot). The hangar
        /// shows display models (flying false): flight scripts such as the MoverController singleton
        /// must not run on the copies it puts on the plane spot.
        /// </summary>
        static void AirplaneList(PlaneManager manager, bool flying = true)
        {
            var infos = new List<AirplaneInfo>();
            manager.airplanes = new List<AirplaneContainer>
            {
                Plane(infos, flying, 0, "Hornet", Airplane.Generation.FIRST, true, null, p => { }),
                Plane(infos, flying, 1, "Falcon", Airplane.Generation.SECOND, false, new[] { 2 }, p => p.price = 2000),
                Plane(infos, flying, 2, "Tiger", Airplane.Generation.SECOND, false, null, p => { p.costCoins = true; p.coinsPrice = 2; p.rentalDuration = 2; }),
                Plane(infos, flying, 3, "Raptor", Airplane.Generation.THIRD, true, null, p => { p.isIAP = true; p.storeID = RaptorStoreID; }),
            };
            manager.airplanesInfos = infos.ToArray();
        }

        /// <summary>An airplane prefab and its carousel info; requisites are the missions that unlock it.</summary>
        static AirplaneContainer Plane(List<AirplaneInfo> infos, bool flying, int id, string name, Airplane.Generation generation, bool carrier, int[] requisites, System.Action<Airplane> owning)
        {
            infos.Add(new AirplaneInfo { pName = name, generation = generation, storeTextureName = name.ToLower() + ".png" });
            Airplane plane = EngineHost.Asset(() =>
            {
                var go = new GameObject(name);
                Airplane a = go.AddComponent<Airplane>();
                a.id = id;
                a.pName = name;
                a.carrierLanding = carrier;
                a.ammoLimit = new[] { 8 + 2 * id, 4 + id };
                var gear = new GameObject("LandingGear");
                gear.transform.SetParent(go.transform, false);
                gear.SetActive(false);
                a.landingGears = new[] { gear };
                owning(a);
                if (flying) FlightParts(go);
                return a;
            });
            return new AirplaneContainer { airplane = plane, requisites = requisites ?? new int[0] };
        }

        /// <summary>WeaponManager.defaultWeapons: the weapons of every hangar slot, in slot order.</summary>
        static CAmmoContainer[] Weapons()
        {
            return new[]
            {
                new CAmmoContainer { id = 0, aName = "Missile", discription = "Air-to-air missile", type = AmmoType.Simple, maxAmount = 10, price = 100, cooldown = 1f },
                new CAmmoContainer { id = 1, aName = "Bomb", discription = "Free-fall bomb", type = AmmoType.Bomb, maxAmount = 4, price = 250, cooldown = 2f },
            };
        }
    }
}
