/*
 * Defines protobuf-net message contracts for ranking data. RankInfo carries an optional personal
 * ranking as field 1 and an optional country ranking as field 2, and CountryRank carries a
 * repeated list of CountryScore entries as field 1. Both classes implement IExtensible, so fields
 * not in the contract are kept when a message is read and written again.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ProtoMessage.Ranking
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CountryRank")]
    public class CountryRank : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds the unknown fields and stays null until GetExtensionObject is called with
        /// createIfMissing true.
        /// </summary>
        private IExtension extensionObject;

        public CountryRank() { }

        /// <summary>
        /// The list is readonly with a getter only, so protobuf-net fills this existing list when
        /// reading, and an empty list writes nothing for field 1.
        /// </summary>
        private readonly global::System.Collections.Generic.List<CountryScore> _countries = new global::System.Collections.Generic.List<CountryScore>();

        [global::ProtoBuf.ProtoMember(1, Name = @"countries", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CountryScore> countries
        {
            get { return _countries; }
        }

        /// <summary>
        /// Passes the field by ref so the Extensible helper can create and store it on demand.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}

namespace ProtoMessage.Ranking
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RankInfo")]
    public class RankInfo : global::ProtoBuf.IExtensible
    {
        public RankInfo() { }

        private PersonalRank _personalRank = null;

        /// <summary>
        /// With a null default and IsRequired false, a null ranking is left out when writing and
        /// stays null when field 1 is absent.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"personalRank", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public PersonalRank personalRank
        {
            get { return _personalRank; }
            set { _personalRank = value; }
        }
        private CountryRank _countryRank = null;

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"countryRank", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public CountryRank countryRank
        {
            get { return _countryRank; }
            set { _countryRank = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
