// Stand-in for the Anti-Cheat Toolkit's obscured types: each value is kept XOR-masked with its own random key.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Only the masking is imitated here. This stub raises no cheating detection, which the toolkit
    /// can do through its detector.
    /// </summary>
    public struct ObscuredInt
    {
        int Key;
        int Masked;

        public static implicit operator ObscuredInt(int Value)
        {
            int NewKey = System.Random.Shared.Next();
            return new ObscuredInt { Key = NewKey, Masked = Value ^ NewKey };
        }

        public static implicit operator int(ObscuredInt Value)
        {
            return Value.Masked ^ Value.Key;
        }

        public override string ToString()
        {
            return ((int)this).ToString();
        }
    }

    public struct ObscuredBool
    {
        int Key;
        int Masked;

        public static implicit operator ObscuredBool(bool Value)
        {
            int NewKey = System.Random.Shared.Next();
            return new ObscuredBool { Key = NewKey, Masked = (Value ? 1 : 0) ^ NewKey };
        }

        public static implicit operator bool(ObscuredBool Value)
        {
            return (Value.Masked ^ Value.Key) != 0;
        }

        public override string ToString()
        {
            return ((bool)this).ToString();
        }
    }

    public struct ObscuredFloat
    {
        int Key;
        int Masked;

        public static implicit operator ObscuredFloat(float Value)
        {
            int NewKey = System.Random.Shared.Next();
            return new ObscuredFloat { Key = NewKey, Masked = System.BitConverter.SingleToInt32Bits(Value) ^ NewKey };
        }

        public static implicit operator float(ObscuredFloat Value)
        {
            return System.BitConverter.Int32BitsToSingle(Value.Masked ^ Value.Key);
        }

        public override string ToString()
        {
            return ((float)this).ToString();
        }
    }
}
