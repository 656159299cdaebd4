namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Permission ids (Permissions.PermissionId) that the code checks in
    /// SystemUser.PermissionIds.
    /// </summary>
    public enum EmployeeRoleManagment : short
    {
        IsAttendanceLock = 339
    }
}
