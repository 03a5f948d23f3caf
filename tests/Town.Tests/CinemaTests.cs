/*
 * Checks the cinema popcorn machine from start to finish. The test builds the machine in the mall
 * with its buttons, bucket slot and storage, and puts three pieces in the storage. It then places
 * a bucket with two places into the slot and taps power, then popcorn. The bucket must take the
 * first two pieces in spawn order, and the third must stay in storage.
 */
using System.Collections.Generic;
using System.Linq;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using Example;
using UnityEngine;
using Xunit;
using static Example.Kit;

namespace Town.Tests {
    public class CinemaTests : EngineTest {
        [Fact]
        public void ThePopcornButtonMovesPiecesFromTheStorageIntoTheBucket() {
            Enter(ShoppingMall);
            // A popcorn machine with its power and popcorn buttons, its bucket slot and its storage, as the cinema holds it.
            CinemaPopcornMachine machine = HostScenes.Static<CinemaPopcornMachine>("PopcornMachine", "S-PopcornMachine", Floor, -2, -2, 3, 3);
            // Local function that makes a 0.5 by 0.5 tap target as a child of the machine, at
            // local (x, 2.5). With the machine at the -2, -2 given to Static, Power at x -1 lies
            // at world (-3, 0.5) and Popcorn at x 1 lies at (-1, 0.5), the two points tapped
            // below.
            DPRaycastReceiver Button(string name, float x) => Box(Go(name, machine.transform, x, 2.5f), 0.5f, 0.5f).gameObject.AddComponent<DPRaycastReceiver>();
            ActionAreaAttachSlot slot = Add<ActionAreaAttachSlot>(Box(Go("BucketSlot", machine.transform, 0, 0.5f), 1, 0.5f).gameObject);
            ActionAreaAttach storage = Add<ActionAreaAttach>(Box(Go("Storage", machine.transform, 0, 1.5f), 2, 0.5f).gameObject);
            Set(machine, ("machineButton", Button("Power", -1)), ("popcornButton", Button("Popcorn", 1)), ("particle", Add<EffectController>(Go("Particle", machine.transform))),
                ("popcornBucketSlot", slot), ("popcornStorageArea", storage), ("ownedAreas", new List<ActionArea> { slot, storage }));
            // Initialize comes after Set, so the buttons, particle and areas are already assigned
            // when it runs.
            machine.Initialize();
            // Three pieces at x -2.5, -2 and -1.5. That is one more than the bucket has places, so
            // one must be left in storage.
            ItemDraggable[] pieces = Enumerable.Range(0, 3).Select(i => Spawn(Assets.BreadItemId, storage, new Vector2(-2.5f + i * 0.5f, -0.5f))).ToArray();
            // A bucket with two places for popcorn.
            GameObject go = Go("Bucket");
            Add<DPRaycastReceiver>(Box(go, 0.8f, 1, 0.5f).gameObject);
            Add<DPDrag2D>(go);
            ActionAreaAttachSlot[] places = { Add<ActionAreaAttachSlot>(Go("Place0", go.transform, -0.2f, 0.8f)), Add<ActionAreaAttachSlot>(Go("Place1", go.transform, 0.2f, 0.8f)) };
            CinemaPopcornBucket bucket = Add<CinemaPopcornBucket>(go, ("ownedAreas", places.ToList<ActionArea>()), ("sortedRendererController", Sorted(go, Art(go, 0.8f, 1))));
            bucket.Initialize();
            // The bucket is forced into the slot instead of being dragged there, so the taps start
            // from a filled slot.
            slot.ForceTriggerAction(bucket);

            // Power is tapped first, then popcorn.
            Tap(new Vector2(-3, 0.5f));
            Tap(new Vector2(-1, 0.5f));

            // Assert.Equal compares sequences in order, so pieces 0 and 1 must land in Place0 and
            // Place1 in turn.
            Assert.Equal(pieces.Take(2), places.SelectMany(place => place.PossessedObjects));
            Assert.Equal(new SaveableObject[] { pieces[2] }, storage.PossessedObjects);
        }
    }
}
