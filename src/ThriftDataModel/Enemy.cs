/*
 * Holds one enemy record as a Thrift struct and converts it to and from a TProtocol. The required
 * values are plain auto-properties. Each optional value sits behind a property whose setter also
 * raises a matching flag in the shared __isset struct. Read walks the incoming fields by ID,
 * assigns them through those properties, and throws if a required one never arrived. Write always
 * emits the required fields, but emits an optional one only when its flag is up; optional strings
 * must also be non-null. Because Read goes through the setters, an instance filled by Read writes
 * back the same optional fields it received.
 */
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftDataModel
{
	/// <summary>
	/// Marked with System.Serializable, so runtime serializers that honour the attribute copy every
	/// field, the __isset flags included. That form is separate from the Thrift encoding produced
	/// by Read and Write.
	/// </summary>
	[System.Serializable]
    public class Enemy : TAbstractBase, TBase
    {
        //REQUIRED
        public int EnemyId { get; set; }
        /// <summary>
        /// The required values have no presence flag of their own. Read tracks their arrival in
        /// local booleans and rejects the struct if any is absent. Write sends them every time, so
        /// a default-constructed Enemy writes 0 for each required number.
        /// </summary>
        public string EnemyName { get; set; }
        public string Asset { get; set; }
        public string EnemyClass { get; set; }
        public double HpMin { get; set; }
        public double HpMax { get; set; }
        public double DpMin { get; set; }
        public double DpMax { get; set; }
        public int MaxLevel { get; set; }
        public int MinSpark { get; set; }
        public int MaxSpark { get; set; }

        //OPTIONAL
        private double _dpMelee;
        /// <summary>
        /// Each optional value uses the same pattern: a private backing field, a getter that
        /// returns it as is, and a setter that records presence in __isset before storing. The
        /// getter never looks at the flag, so an unset optional reads as the type default (0.0
        /// here). Check __isset.dpMelee to learn whether the value was ever supplied.
        /// </summary>
        public double DpMelee
        {
            get
            {
                return _dpMelee;
            }
            set
            {
                // The flag goes up for any assigned value, including 0.0, and nothing in this
                // class lowers it again. Assigning DpMelee = 0 therefore makes Write emit field 14
                // with 0.0, whereas never assigning it leaves the field off the wire.
                __isset.dpMelee = true;
                this._dpMelee = value;
            }
        }

        private double _dpRanged;
        /// <summary>
        /// DpRanged has its own flag, independent of DpMelee's, so setting one does not cause the
        /// other to be written.
        /// </summary>
        public double DpRanged
        {
            get
            {
                return _dpRanged;
            }
            set
            {
                __isset.dpRanged = true;
                this._dpRanged = value;
            }
        }

        private int _hp;
        /// <summary>
        /// Hp is a whole number with wire type I32, unlike the double-valued HpMin and HpMax
        /// required fields. Read skips field 16 if it arrives with any other type.
        /// </summary>
        public int Hp
        {
            get
            {
                return _hp;
            }
            set
            {
                __isset.hp = true;
                this._hp = value;
            }
        }

        private string _weaponType;
        /// <summary>
        /// For string optionals the flag alone is not enough to be written: Write also requires a
        /// non-null value. So WeaponType = null sets __isset.weaponType, yet field 17 is still left
        /// out of the output.
        /// </summary>
        public string WeaponType
        {
            get
            {
                return _weaponType;
            }
            set
            {
                __isset.weaponType = true;
                this._weaponType = value;
            }
        }

        private string _initialMode;
        public string InitialMode
        {
            get
            {
                return _initialMode;
            }
            set
            {
                __isset.initialMode = true;
                this._initialMode = value;
            }
        }

        private string _appearType;
        public string AppearType
        {
            get
            {
                return _appearType;
            }
            set
            {
                __isset.appearType = true;
                this._appearType = value;
            }
        }

        /// <summary>
        /// FlyerDuration is a double optional and is written whenever its flag is set, with no
        /// further check on the value.
        /// </summary>
        private double _flyerDuration;
        public double FlyerDuration
        {
            get
            {
                return _flyerDuration;
            }
            set
            {
                __isset.flyerDuration = true;
                this._flyerDuration = value;
            }
        }

        private string _moveType;
        public string MoveType
        {
            get
            {
                return _moveType;
            }
            set
            {
                __isset.moveType = true;
                this._moveType = value;
            }
        }

        private double _rateOfFire;
        public double RateOfFire
        {
            get
            {
                return _rateOfFire;
            }
            set
            {
                __isset.rateOfFire = true;
                this._rateOfFire = value;
            }
        }

        private double _lengthOfAttack;
        public double LengthOfAttack
        {
            get
            {
                return _lengthOfAttack;
            }
            set
            {
                __isset.lengthOfAttack = true;
                this._lengthOfAttack = value;
            }
        }

        private double _frequencyOfAttack;
        public double FrequencyOfAttack
        {
            get
            {
                return _frequencyOfAttack;
            }
            set
            {
                __isset.frequencyOfAttack = true;
                this._frequencyOfAttack = value;
            }
        }

        private double _ltv;
        public double Ltv
        {
            get
            {
                return _ltv;
            }
            set
            {
                __isset.ltv = true;
                this._ltv = value;
            }
        }

        private string _attackType;
        public string AttackType
        {
            get
            {
                return _attackType;
            }
            set
            {
                __isset.attackType = true;
                this._attackType = value;
            }
        }

        private int _enemyXp;
        /// <summary>
        /// EnemyXp is an int optional, field 27. Read accepts it only as I32, and any assigned
        /// value is written back as I32 without a range check.
        /// </summary>
        public int EnemyXp
        {
            get
            {
                return _enemyXp;
            }
            set
            {
                __isset.enemyXp = true;
                this._enemyXp = value;
            }
        }

        private double _warningDuration;
        public double WarningDuration
        {
            get
            {
                return _warningDuration;
            }
            set
            {
                __isset.warningDuration = true;
                this._warningDuration = value;
            }
        }

        private double _lateralSpeed;
        public double LateralSpeed
        {
            get
            {
                return _lateralSpeed;
            }
            set
            {
                __isset.lateralSpeed = true;
                this._lateralSpeed = value;
            }
        }

        private bool _fireMovement;
        /// <summary>
        /// Boolean optionals behave like the numeric ones. Assigning false still sets
        /// __isset.fireMovement, so Write sends an explicit false for field 30 rather than omitting
        /// it.
        /// </summary>
        public bool FireMovement
        {
            get
            {
                return _fireMovement;
            }
            set
            {
                __isset.fireMovement = true;
                this._fireMovement = value;
            }
        }

        private int _enemyLevelScorePoints;
        public int EnemyLevelScorePoints
        {
            get
            {
                return _enemyLevelScorePoints;
            }
            set
            {
                __isset.enemyLevelScorePoints = true;
                this._enemyLevelScorePoints = value;
            }
        }

        private double _targetDistance;
        public double TargetDistance
        {
            get
            {
                return _targetDistance;
            }
            set
            {
                __isset.targetDistance = true;
                this._targetDistance = value;
            }
        }

        private bool _isBoss;
        /// <summary>
        /// IsBoss reads as false when unset, so telling "not a boss" apart from "not specified"
        /// requires __isset.isBoss.
        /// </summary>
        public bool IsBoss
        {
            get
            {
                return _isBoss;
            }
            set
            {
                __isset.isBoss = true;
                this._isBoss = value;
            }
        }

        private bool _keepDistance;
        public bool KeepDistance
        {
            get
            {
                return _keepDistance;
            }
            set
            {
                __isset.keepDistance = true;
                this._keepDistance = value;
            }
        }

        private bool _reenter;
        public bool Reenter
        {
            get
            {
                return _reenter;
            }
            set
            {
                __isset.reenter = true;
                this._reenter = value;
            }
        }

        private bool _dartAhead;
        public bool DartAhead
        {
            get
            {
                return _dartAhead;
            }
            set
            {
                __isset.dartAhead = true;
                this._dartAhead = value;
            }
        }

        private int _greenSparkWeight;
        /// <summary>
        /// The three spark weights are independent int optionals (IDs 37 to 39). Nothing here
        /// checks their sum or sign, so any int from the wire is stored as received.
        /// </summary>
        public int GreenSparkWeight
        {
            get
            {
                return _greenSparkWeight;
            }
            set
            {
                __isset.greenSparkWeight = true;
                this._greenSparkWeight = value;
            }
        }

        private int _blueSparkWeight;
        public int BlueSparkWeight
        {
            get
            {
                return _blueSparkWeight;
            }
            set
            {
                __isset.blueSparkWeight = true;
                this._blueSparkWeight = value;
            }
        }

        private int _redSparkWeight;
        public int RedSparkWeight
        {
            get
            {
                return _redSparkWeight;
            }
            set
            {
                __isset.redSparkWeight = true;
                this._redSparkWeight = value;
            }
        }

        private string _enemyBehavior;
        public string EnemyBehavior
        {
            get
            {
                return _enemyBehavior;
            }
            set
            {
                __isset.enemyBehavior = true;
                this._enemyBehavior = value;
            }
        }

        private int _enemyAssetId;
        /// <summary>
        /// EnemyAssetId is field 41, the highest ID, and is the last field Write emits before the
        /// stop marker.
        /// </summary>
        public int EnemyAssetId
        {
            get
            {
                return _enemyAssetId;
            }
            set
            {
                __isset.enemyAssetId = true;
                this._enemyAssetId = value;
            }
        }

        /// <summary>
        /// This is a public field rather than a property, so an expression like __isset.hp = true
        /// modifies the struct stored in this object; through a property it would change a
        /// temporary copy and the flag would be lost. Writing false into a flag here directly is
        /// the only way to make Write drop an optional once it has been set.
        /// </summary>
        public Isset __isset;
		[System.Serializable]
        public struct Isset
        {
            /// <summary>
            /// Isset is a value type, so every new Enemy starts with all flags false. Each member
            /// name is the one its property setter and the matching Write block test. Adding an
            /// optional field therefore needs a flag here, a setter line, a Read case and a Write
            /// block.
            /// </summary>
            public bool dpMelee;
            public bool dpRanged;
            public bool hp;
            public bool weaponType;
            public bool initialMode;
            public bool appearType;
            public bool flyerDuration;
            public bool moveType;
            public bool rateOfFire;
            public bool lengthOfAttack;
            public bool frequencyOfAttack;
            public bool ltv;
            public bool attackType;
            public bool enemyXp;
            public bool warningDuration;
            public bool lateralSpeed;
            public bool fireMovement;
            public bool enemyLevelScorePoints;
            public bool targetDistance;
            public bool isBoss;
            public bool keepDistance;
            public bool reenter;
            public bool dartAhead;
            public bool greenSparkWeight;
            public bool blueSparkWeight;
            public bool redSparkWeight;
            public bool enemyBehavior;
            public bool enemyAssetId;
        }

        //CTORS
        public Enemy()
        {
        }

        /// <summary>
        /// Assigns only the required values; every optional stays at its default with its flag
        /// false. Write on the result therefore emits just fields 1 to 4 and 6 to 12.
        /// </summary>
        public Enemy(int enemyId, string enemyName, string asset, string enemyClass, double hpMin, double hpMax, double dpMin,
                        double dpMax, int maxLevel, int minSpark, int maxSpark)
            : this()
        {
            // These go through the auto-properties, which, unlike the optional setters, touch no
            // flag.
            this.EnemyId = enemyId;
            this.EnemyName = enemyName;
            this.Asset = asset;
            this.EnemyClass = enemyClass;
            this.HpMin = hpMin;
            this.HpMax = hpMax;
            this.DpMin = dpMin;
            this.DpMax = dpMax;
            this.MaxLevel = maxLevel;
            this.MinSpark = minSpark;
            this.MaxSpark = maxSpark;
        }

        /// <summary>
        /// Fills this instance from the next struct on iprot without resetting anything first.
        /// Fields absent from the input keep whatever value and optional flag this object already
        /// had. Reusing one instance for a second Read can therefore carry optionals over from the
        /// first.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            // Required-field presence is tracked only in these locals, not in __isset, and is
            // checked once after the stop marker. Optional fields need no local because their
            // property setter raises the flag.
            bool isset_enemyId = false;
            bool isset_enemyName = false;
            bool isset_asset = false;
            bool isset_enemyClass = false;
            bool isset_hpMin = false;
            bool isset_hpMax = false;
            bool isset_dpMin = false;
            bool isset_dpMax = false;
            bool isset_maxLevel = false;
            bool isset_minSpark = false;
            bool isset_maxSpark = false;
            TField field;
            // ReadStructBegin and the matching ReadStructEnd bracket the field loop. Each
            // ReadFieldBegin inside it is paired with a ReadFieldEnd before the next header is
            // read.
            iprot.ReadStructBegin();
            // Fields may arrive in any order and are dispatched purely by ID. The loop's only
            // exits are the Stop field below or an exception thrown from the protocol.
            while (true)
            {
                field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                {
                    break;
                }
                // A repeated ID is not rejected: each occurrence is assigned again, so the last
                // value read wins.
                switch (field.ID)
                {
                    // Every known case first checks the wire type. On a mismatch the value is
                    // skipped and both the property and its presence flag stay untouched. For a
                    // required field not already read, that leads to the INVALID_DATA throw after
                    // the loop.
                    case 1:
                        if (field.Type == TType.I32)
                        {
                            this.EnemyId = iprot.ReadI32();
                            isset_enemyId = true;
                        }
                        else
                        {
                            // Skip consumes the mismatched value whatever its type, so the stream
                            // stays positioned at the next field header.
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.String)
                        {
                            // The string is stored as ReadString returns it; no length or content
                            // check is applied here.
                            this.EnemyName = iprot.ReadString();
                            isset_enemyName = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.String)
                        {
                            this.Asset = iprot.ReadString();
                            isset_asset = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.String)
                        {
                            this.EnemyClass = iprot.ReadString();
                            isset_enemyClass = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // No case handles ID 5 or ID 13, so a field with either ID takes the default
                    // branch and is skipped like any unknown field.
                    case 6:
                        if (field.Type == TType.Double)
                        {
                            this.HpMin = iprot.ReadDouble();
                            isset_hpMin = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.Double)
                        {
                            this.HpMax = iprot.ReadDouble();
                            isset_hpMax = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 8:
                        if (field.Type == TType.Double)
                        {
                            this.DpMin = iprot.ReadDouble();
                            isset_dpMin = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 9:
                        if (field.Type == TType.Double)
                        {
                            this.DpMax = iprot.ReadDouble();
                            isset_dpMax = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 10:
                        if (field.Type == TType.I32)
                        {
                            this.MaxLevel = iprot.ReadI32();
                            isset_maxLevel = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 11:
                        if (field.Type == TType.I32)
                        {
                            this.MinSpark = iprot.ReadI32();
                            isset_minSpark = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 12:
                        if (field.Type == TType.I32)
                        {
                            this.MaxSpark = iprot.ReadI32();
                            isset_maxSpark = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // From ID 14 on the cases are optional. They set no local, and the property
                    // setter raises the __isset flag, so Write later re-emits exactly the
                    // optionals that arrived with the expected type.
                    case 14:
                        if (field.Type == TType.Double)
                        {
                            this.DpMelee = iprot.ReadDouble();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 15:
                        if (field.Type == TType.Double)
                        {
                            this.DpRanged = iprot.ReadDouble();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Field 16 must be I32; a double-typed hp is skipped rather than converted.
                    case 16:
                        if (field.Type == TType.I32)
                        {
                            this.Hp = iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 17:
                        if (field.Type == TType.String)
                        {
                            this.WeaponType = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 18:
                        if (field.Type == TType.String)
                        {
                            this.InitialMode = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 19:
                        if (field.Type == TType.String)
                        {
                            this.AppearType = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 20:
                        if (field.Type == TType.Double)
                        {
                            this.FlyerDuration = iprot.ReadDouble();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 21:
                        if (field.Type == TType.String)
                        {
                            this.MoveType = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 22:
                        if (field.Type == TType.Double)
                        {
                            this.RateOfFire = iprot.ReadDouble();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 23:
                        if (field.Type == TType.Double)
                        {
                            this.LengthOfAttack = iprot.ReadDouble();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 24:
                        if (field.Type == TType.Double)
                        {
                            this.FrequencyOfAttack = iprot.ReadDouble();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 25:
                        if (field.Type == TType.Double)
                        {
                            // Ltv is stored exactly as read; like the other doubles, it is not
                            // checked for range or for NaN.
                            this.Ltv = iprot.ReadDouble();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 26:
                        if (field.Type == TType.String)
                        {
                            this.AttackType = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 27:
                        if (field.Type == TType.I32)
                        {
                            this.EnemyXp = iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 28:
                        if (field.Type == TType.Double)
                        {
                            this.WarningDuration = iprot.ReadDouble();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 29:
                        if (field.Type == TType.Double)
                        {
                            this.LateralSpeed = iprot.ReadDouble();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Fields 30 and 33 to 36 are booleans and accept only TType.Bool.
                    case 30:
                        if (field.Type == TType.Bool)
                        {
                            this.FireMovement = iprot.ReadBool();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 31:
                        if (field.Type == TType.I32)
                        {
                            this.EnemyLevelScorePoints = iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 32:
                        if (field.Type == TType.Double)
                        {
                            this.TargetDistance = iprot.ReadDouble();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 33:
                        if (field.Type == TType.Bool)
                        {
                            this.IsBoss = iprot.ReadBool();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 34:
                        if (field.Type == TType.Bool)
                        {
                            this.KeepDistance = iprot.ReadBool();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 35:
                        if (field.Type == TType.Bool)
                        {
                            this.Reenter = iprot.ReadBool();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 36:
                        if (field.Type == TType.Bool)
                        {
                            this.DartAhead = iprot.ReadBool();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 37:
                        if (field.Type == TType.I32)
                        {
                            this.GreenSparkWeight = iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 38:
                        if (field.Type == TType.I32)
                        {
                            this.BlueSparkWeight = iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 39:
                        if (field.Type == TType.I32)
                        {
                            this.RedSparkWeight = iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 40:
                        if (field.Type == TType.String)
                        {
                            this.EnemyBehavior = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 41:
                        if (field.Type == TType.I32)
                        {
                            this.EnemyAssetId = iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Unknown IDs are skipped rather than rejected, so extra fields from a sender
                    // do not stop the rest of the struct from being read.
                    default:
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                // This runs after every field, the skipped ones included, keeping begin and end
                // calls paired.
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // The checks run in a fixed order after ReadStructEnd, so only the first absent
            // required field raises the exception. If both enemyName and maxSpark are missing, the
            // throw comes from the enemyName check. Everything read before the throw, optional
            // fields included, is already stored on this instance.
            if (!isset_enemyId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_enemyName)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_asset)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_enemyClass)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_hpMin)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_hpMax)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_dpMin)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_dpMax)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_maxLevel)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_minSpark)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            // Getting past this check means every required field arrived at least once with the
            // right type.
            if (!isset_maxSpark)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Serialises this instance into oprot as a struct named Enemy, with fields in ascending ID
        /// order. Required fields are always written; optionals depend on __isset and, for strings,
        /// also on a non-null value. Write only reads state and changes nothing on the object.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("Enemy");
            oprot.WriteStructBegin(struc);
            // One TField is reused for every field. Name, Type and ID are each overwritten before
            // every WriteFieldBegin, so a new block must set all three or it inherits the previous
            // field's values.
            TField field = new TField();
            field.Name = "enemyId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(EnemyId);
            oprot.WriteFieldEnd();
            field.Name = "enemyName";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            // Required strings go to WriteString without a null check, unlike the optional strings
            // further down.
            oprot.WriteString(EnemyName);
            oprot.WriteFieldEnd();
            field.Name = "asset";
            field.Type = TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Asset);
            oprot.WriteFieldEnd();
            field.Name = "enemyClass";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(EnemyClass);
            oprot.WriteFieldEnd();
            field.Name = "hpMin";
            field.Type = TType.Double;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteDouble(HpMin);
            oprot.WriteFieldEnd();
            field.Name = "hpMax";
            field.Type = TType.Double;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteDouble(HpMax);
            oprot.WriteFieldEnd();
            field.Name = "dpMin";
            field.Type = TType.Double;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            oprot.WriteDouble(DpMin);
            oprot.WriteFieldEnd();
            field.Name = "dpMax";
            field.Type = TType.Double;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            oprot.WriteDouble(DpMax);
            oprot.WriteFieldEnd();
            field.Name = "maxLevel";
            field.Type = TType.I32;
            field.ID = 10;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(MaxLevel);
            oprot.WriteFieldEnd();
            field.Name = "minSpark";
            field.Type = TType.I32;
            field.ID = 11;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(MinSpark);
            oprot.WriteFieldEnd();
            field.Name = "maxSpark";
            field.Type = TType.I32;
            field.ID = 12;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(MaxSpark);
            oprot.WriteFieldEnd();
            // Numeric and boolean optionals are gated on their flag alone, so whatever the
            // property holds is written, 0.0 included.
            if (__isset.dpMelee)
            {
                field.Name = "dpMelee";
                field.Type = TType.Double;
                field.ID = 14;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(DpMelee);
                oprot.WriteFieldEnd();
            }
            if (__isset.dpRanged)
            {
                field.Name = "dpRanged";
                field.Type = TType.Double;
                field.ID = 15;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(DpRanged);
                oprot.WriteFieldEnd();
            }
            // Hp goes out as I32 with ID 16, matching the type Read expects for that ID. Changing
            // the type on one side only would make Read skip the field.
            if (__isset.hp)
            {
                field.Name = "hp";
                field.Type = TType.I32;
                field.ID = 16;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(Hp);
                oprot.WriteFieldEnd();
            }
            // String optionals need both conditions. A set flag with a null value is left out
            // entirely, so a reader sees the field as absent.
            if (WeaponType != null && __isset.weaponType)
            {
                field.Name = "weaponType";
                field.Type = TType.String;
                field.ID = 17;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(WeaponType);
                oprot.WriteFieldEnd();
            }
            if (InitialMode != null && __isset.initialMode)
            {
                field.Name = "initialMode";
                field.Type = TType.String;
                field.ID = 18;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(InitialMode);
                oprot.WriteFieldEnd();
            }
            if (AppearType != null && __isset.appearType)
            {
                field.Name = "appearType";
                field.Type = TType.String;
                field.ID = 19;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(AppearType);
                oprot.WriteFieldEnd();
            }
            // This block has the same flag-only gate as the other doubles; its ID 20 follows
            // appearType's 19, keeping the output in ascending order.
            if (__isset.flyerDuration)
            {
                field.Name = "flyerDuration";
                field.Type = TType.Double;
                field.ID = 20;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(FlyerDuration);
                oprot.WriteFieldEnd();
            }
            if (MoveType != null && __isset.moveType)
            {
                field.Name = "moveType";
                field.Type = TType.String;
                field.ID = 21;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(MoveType);
                oprot.WriteFieldEnd();
            }
            if (__isset.rateOfFire)
            {
                field.Name = "rateOfFire";
                field.Type = TType.Double;
                field.ID = 22;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(RateOfFire);
                oprot.WriteFieldEnd();
            }
            if (__isset.lengthOfAttack)
            {
                field.Name = "lengthOfAttack";
                field.Type = TType.Double;
                field.ID = 23;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(LengthOfAttack);
                oprot.WriteFieldEnd();
            }
            if (__isset.frequencyOfAttack)
            {
                field.Name = "frequencyOfAttack";
                field.Type = TType.Double;
                field.ID = 24;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(FrequencyOfAttack);
                oprot.WriteFieldEnd();
            }
            if (__isset.ltv)
            {
                field.Name = "ltv";
                field.Type = TType.Double;
                field.ID = 25;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(Ltv);
                oprot.WriteFieldEnd();
            }
            if (AttackType != null && __isset.attackType)
            {
                field.Name = "attackType";
                field.Type = TType.String;
                field.ID = 26;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(AttackType);
                oprot.WriteFieldEnd();
            }
            if (__isset.enemyXp)
            {
                field.Name = "enemyXp";
                field.Type = TType.I32;
                field.ID = 27;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(EnemyXp);
                oprot.WriteFieldEnd();
            }
            if (__isset.warningDuration)
            {
                field.Name = "warningDuration";
                field.Type = TType.Double;
                field.ID = 28;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(WarningDuration);
                oprot.WriteFieldEnd();
            }
            if (__isset.lateralSpeed)
            {
                field.Name = "lateralSpeed";
                field.Type = TType.Double;
                field.ID = 29;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(LateralSpeed);
                oprot.WriteFieldEnd();
            }
            // Booleans are written even when false, as long as the flag is set.
            if (__isset.fireMovement)
            {
                field.Name = "fireMovement";
                field.Type = TType.Bool;
                field.ID = 30;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(FireMovement);
                oprot.WriteFieldEnd();
            }
            if (__isset.enemyLevelScorePoints)
            {
                field.Name = "enemyLevelScorePoints";
                field.Type = TType.I32;
                field.ID = 31;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(EnemyLevelScorePoints);
                oprot.WriteFieldEnd();
            }
            if (__isset.targetDistance)
            {
                field.Name = "targetDistance";
                field.Type = TType.Double;
                field.ID = 32;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(TargetDistance);
                oprot.WriteFieldEnd();
            }
            // For example, an instance read from fields 1 to 4, 6 to 12 and 33 (true) has only
            // __isset.isBoss raised. Write then sends fields 1 to 4, 6 to 12 and 33, and nothing
            // else.
            if (__isset.isBoss)
            {
                field.Name = "isBoss";
                field.Type = TType.Bool;
                field.ID = 33;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(IsBoss);
                oprot.WriteFieldEnd();
            }
            if (__isset.keepDistance)
            {
                field.Name = "keepDistance";
                field.Type = TType.Bool;
                field.ID = 34;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(KeepDistance);
                oprot.WriteFieldEnd();
            }
            if (__isset.reenter)
            {
                field.Name = "reenter";
                field.Type = TType.Bool;
                field.ID = 35;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(Reenter);
                oprot.WriteFieldEnd();
            }
            if (__isset.dartAhead)
            {
                field.Name = "dartAhead";
                field.Type = TType.Bool;
                field.ID = 36;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(DartAhead);
                oprot.WriteFieldEnd();
            }
            if (__isset.greenSparkWeight)
            {
                field.Name = "greenSparkWeight";
                field.Type = TType.I32;
                field.ID = 37;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(GreenSparkWeight);
                oprot.WriteFieldEnd();
            }
            if (__isset.blueSparkWeight)
            {
                field.Name = "blueSparkWeight";
                field.Type = TType.I32;
                field.ID = 38;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(BlueSparkWeight);
                oprot.WriteFieldEnd();
            }
            if (__isset.redSparkWeight)
            {
                field.Name = "redSparkWeight";
                field.Type = TType.I32;
                field.ID = 39;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(RedSparkWeight);
                oprot.WriteFieldEnd();
            }
            // This is the last string optional; the same null-and-flag gate applies.
            if (EnemyBehavior != null && __isset.enemyBehavior)
            {
                field.Name = "enemyBehavior";
                field.Type = TType.String;
                field.ID = 40;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(EnemyBehavior);
                oprot.WriteFieldEnd();
            }
            if (__isset.enemyAssetId)
            {
                field.Name = "enemyAssetId";
                field.Type = TType.I32;
                field.ID = 41;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(EnemyAssetId);
                oprot.WriteFieldEnd();
            }
            // The stop marker is what ends the field loop in Read; without it, a reader would keep
            // taking the following bytes as field headers.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Builds a one-line text form of every property in declaration order. Unlike Write, it
        /// ignores the __isset flags. Unset optionals therefore appear with their defaults and
        /// cannot be told apart from assigned ones.
        /// </summary>
        public override string ToString()
        {
            StringBuilder __sb = new StringBuilder("Enemy(");
            __sb.Append("EnemyId: ");
            __sb.Append(EnemyId);
            __sb.Append(",EnemyName: ");
            __sb.Append(EnemyName);
            __sb.Append(",Asset: ");
            __sb.Append(Asset);
            __sb.Append(",EnemyClass: ");
            __sb.Append(EnemyClass);
            __sb.Append(",HpMin: ");
            // Append(double) formats with the current culture, so the decimal separator here can
            // differ between machines and the text is not a stable format to parse back.
            __sb.Append(HpMin);
            __sb.Append(",HpMax: ");
            __sb.Append(HpMax);
            __sb.Append(",DpMin: ");
            __sb.Append(DpMin);
            __sb.Append(",DpMax: ");
            __sb.Append(DpMax);
            __sb.Append(",MaxLevel: ");
            __sb.Append(MaxLevel);
            __sb.Append(",MinSpark: ");
            __sb.Append(MinSpark);
            __sb.Append(",MaxSpark: ");
            __sb.Append(MaxSpark);
            __sb.Append(",DpMelee: ");
            __sb.Append(DpMelee);
            __sb.Append(",DpRanged: ");
            __sb.Append(DpRanged);
            __sb.Append(",Hp: ");
            __sb.Append(Hp);
            __sb.Append(",WeaponType: ");
            // StringBuilder.Append with a null string appends nothing, so a null WeaponType
            // produces ",WeaponType: ,InitialMode: " in the output.
            __sb.Append(WeaponType);
            __sb.Append(",InitialMode: ");
            __sb.Append(InitialMode);
            __sb.Append(",AppearType: ");
            __sb.Append(AppearType);
            __sb.Append(",FlyerDuration: ");
            __sb.Append(FlyerDuration);
            __sb.Append(",MoveType: ");
            __sb.Append(MoveType);
            __sb.Append(",RateOfFire: ");
            __sb.Append(RateOfFire);
            __sb.Append(",LengthOfAttack: ");
            __sb.Append(LengthOfAttack);
            __sb.Append(",FrequencyOfAttack: ");
            __sb.Append(FrequencyOfAttack);
            __sb.Append(",Ltv: ");
            __sb.Append(Ltv);
            __sb.Append(",AttackType: ");
            __sb.Append(AttackType);
            __sb.Append(",EnemyXp: ");
            __sb.Append(EnemyXp);
            __sb.Append(",WarningDuration: ");
            __sb.Append(WarningDuration);
            __sb.Append(",LateralSpeed: ");
            __sb.Append(LateralSpeed);
            __sb.Append(",FireMovement: ");
            // Boolean values print as True or False.
            __sb.Append(FireMovement);
            __sb.Append(",EnemyLevelScorePoints: ");
            __sb.Append(EnemyLevelScorePoints);
            __sb.Append(",TargetDistance: ");
            __sb.Append(TargetDistance);
            __sb.Append(",IsBoss: ");
            __sb.Append(IsBoss);
            __sb.Append(",KeepDistance: ");
            __sb.Append(KeepDistance);
            __sb.Append(",Reenter: ");
            __sb.Append(Reenter);
            __sb.Append(",DartAhead: ");
            __sb.Append(DartAhead);
            __sb.Append(",GreenSparkWeight: ");
            __sb.Append(GreenSparkWeight);
            __sb.Append(",BlueSparkWeight: ");
            __sb.Append(BlueSparkWeight);
            __sb.Append(",RedSparkWeight: ");
            __sb.Append(RedSparkWeight);
            __sb.Append(",EnemyBehavior: ");
            __sb.Append(EnemyBehavior);
            __sb.Append(",EnemyAssetId: ");
            __sb.Append(EnemyAssetId);
            // The closing parenthesis matches the "Enemy(" prefix. There is no trailing comma
            // because each separator is written before its label, not after the value.
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
