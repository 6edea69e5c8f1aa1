namespace ZENTAVIO.Utility
{
    // Invoice type, pattern and subject codes of the tax system, as their (int) values.
    public enum TypeInty { Inty1 = 1, Inty2 = 2 }

    public enum TypeInpInty1 { Inp1 = 1, Inp2 = 2, Inp3 = 3, Inp4 = 4, Inp5 = 5, Inp6 = 6, Inp7 = 7, Inp8 = 8, Inp11 = 11 }

    public enum TypeInpInty2 { Inp1 = 1, Inp3 = 3 }

    public enum InvoiceIns { Ins1 = 1, Ins2 = 2, Ins3 = 3, Ins4 = 4 }
}
