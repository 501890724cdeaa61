namespace KompetencniMatice.Models
{
    /// <summary>
    /// Roles of Opravneni.role: 0 is no permission and 1 the administrator.
    /// </summary>
    public enum ERole
    {
        Uzivatel = 2
    }
}
