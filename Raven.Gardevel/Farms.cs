/*
 * Records for a grower, farm and field hierarchy keyed by Guid: a Field points to its Farm through
 * FarmId, and a Farm to its Grower through GrowerId.
 */
using System;

namespace Raven.Gardevel
{
    public struct Field
    {
        public string Name;

        public Guid Id;

        public DateTime Created;

        public DateTime LastTimeUsed;

        public Guid FarmId;
    }

    public struct Farm
    {
        public string Name;

        public Guid Id;

        public bool IsDefault;

        public Guid GrowerId;
    }

    public struct Grower
    {
        public string Name;

        public Guid Id;

        public bool IsDefault;
    }
}
