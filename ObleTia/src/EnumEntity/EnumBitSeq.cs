namespace RENVETOApiEntity.EnumEntity
{
    /// <summary>
    /// Bit position within a byte, from 0 (lowest bit) to 7 (highest bit).
    /// </summary>
    public enum EnumBitSeq
    {
        Bit0 = 0,
        Bit1 = 1,
        Bit2 = 2,
        Bit3 = 3,
        Bit4 = 4,
        Bit5 = 5,
        Bit6 = 6,
        Bit7 = 7
    }
}
