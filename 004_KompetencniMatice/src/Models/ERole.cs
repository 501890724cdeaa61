namespace KompetencniMatice.Models
{
    /// <summary>
    /// Roles of Opravneni.role: 0 is no permission and 1 the administrator.
    /// </summary>
    public enum ERole
    {
        Administrator = 1,
        Uzivatel = 2
    }
}
