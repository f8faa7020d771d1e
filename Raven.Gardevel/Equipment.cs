/*
 * Describes tractors, carts and implements with their mounting geometry, and lets MachineConfig
 * resolve an implement to the vehicle it is attached to. An implement is found by its string Id in
 * assignedImplements, and its TractorOrCartId Guid is then matched against the cart and tractor
 * inventories. Each of the three lookup methods calls GetImplement first. A result with a null Id,
 * or with an Id equal to the empty Guid's string form, counts as no implement, so they return an
 * empty name or a zero offset. Offsets add a matching tractor's measurement to the implement's own
 * offset from its connection point.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Raven.Gardevel
{
    public enum TractorCartType
    {
        Conventional,
        Articulated,
        Tracked,
        SelfPropelled,
        Cart2,
        Cart4,
        Cart0,
        Cart4S,
        Cart2WithEquipment,
        None
    }

    public struct Tractor
    {
        public Guid Id;

        public string Name;

        public TractorCartType Type;

        public float AntennaHeight;

        public float AntennaAftOffset;

        public float AntennaRightOffset;

        public float FrontAxleToPivotDistance;

        public float HitchToRearAxleDistance;

        public float HitchToRearAxleRightOffset;

        public float RearAxleToPivotDistance;

        public float RearMountToRearAxleDistance;
    }

    public struct Cart
    {
        public Guid Id;

        public string Name;

        public TractorCartType Type;

        public float AxleToAxleDistance;

        public float HitchToRearAxleDistance;
    }

    public struct Implement
    {
        public string Id;

        public Guid TractorOrCartId;

        public float Width;

        public float GuidanceWidth;

        public bool IsIso;

        public bool IsSerialConsole;

        public string isoEcuName;

        public string Name;

        public int SectionCount;

        public float AftOffsetFromConnectionPoint;

        public float RightOffsetFromConnectionPoint;
    }

    public struct MachineConfig
    {
        public Implement[] assignedImplements;

        public Tractor[] tractorInventory;

        public List<Cart> cartInventory;

        /// <summary>
        /// Linear scan using ordinal, case-sensitive string equality, where the first match wins.
        /// With no match it returns default(Implement), whose Id is null, and callers test for
        /// that. assignedImplements must not be null.
        /// </summary>
        public Implement GetImplement(string equipmentUuid)
        {
            foreach (var implement in this.assignedImplements)
            {
                if (implement.Id.Equals(equipmentUuid))
                    return implement;
            }

            return default(Implement);
        }

        public string GetTractorOrCartName(string implementUuid, out TractorCartType type)
        {
            // Set before any return so the out value is None whenever no name is found.
            type = TractorCartType.None;
            var implement = this.GetImplement(implementUuid);
            if (implement.Id != null && !implement.Id.Equals(Guid.Empty.ToString()))
            {

                // Carts are searched before tractors, so if both hold the same Id, the cart's name
                // and type are returned.
                if (this.cartInventory != null)
                {
                    foreach (var cart in this.cartInventory)
                    {
                        if (cart.Id.Equals(implement.TractorOrCartId))
                        {
                            type = cart.Type;
                            return cart.Name;
                        }
                    }
                }

                if (this.tractorInventory != null)
                {
                    foreach (var tractor in this.tractorInventory)
                    {
                        if (tractor.Id.Equals(implement.TractorOrCartId))
                        {
                            type = tractor.Type;
                            return tractor.Name;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Example: a tractor RearMountToRearAxleDistance of 1.5 and an implement
        /// AftOffsetFromConnectionPoint of 0.5 give 2.0. If the implement hangs on a cart, no
        /// tractor matches and only 0.5 is returned, since cart measurements are never added.
        /// </summary>
        public float GetTotalAftOffset(string implementUuid)
        {
            var offset = 0f;
            var implement = this.GetImplement(implementUuid);
            if (implement.Id != null && !implement.Id.Equals(Guid.Empty.ToString()))
            {
                if (this.tractorInventory != null)
                {
                    foreach (var tractor in this.tractorInventory)
                    {
                        if (tractor.Id.Equals(implement.TractorOrCartId))
                        {
                            offset += tractor.RearMountToRearAxleDistance;
                        }
                    }
                }

                offset += implement.AftOffsetFromConnectionPoint;
            }

            return offset;
        }

        /// <summary>
        /// Works like GetTotalAftOffset, but uses the tractor's HitchToRearAxleRightOffset and the
        /// implement's RightOffsetFromConnectionPoint, and returns 0 for an unknown implement.
        /// </summary>
        public float GetTotalRightOffset(string implementUuid)
        {
            var offset = 0f;
            var implement = this.GetImplement(implementUuid);
            if (implement.Id != null && !implement.Id.Equals(Guid.Empty.ToString()))
            {
                if (this.tractorInventory != null)
                {
                    foreach (var tractor in this.tractorInventory)
                    {
                        if (tractor.Id.Equals(implement.TractorOrCartId))
                        {
                            offset += tractor.HitchToRearAxleRightOffset;
                        }
                    }
                }

                offset += implement.RightOffsetFromConnectionPoint;
            }

            return offset;
        }
    }
}
