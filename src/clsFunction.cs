/*
 * Writes one row to tbAuditData for each specification action. Insert_AuditData builds its own
 * AccessDB, opens the connection, binds its seven arguments as input parameters and runs the
 * INSERT. The enums supply the numbers stored in ActionCategory and ActionComment.
 */
using System.Data;
using DataAccessLayer;
public class clsFunction
{
    /// <summary>
    /// Members count up from 1, so add is 1, edit 2 and delete 3. The tests read these numbers back
    /// from the table.
    /// </summary>
    public enum eActionCategory { Add_New_Specification = 1, Edit_Specification, Delete_Specification }
    /// <summary>
    /// These numbers match eActionCategory, so the tests expect edit to store 2 in both columns and
    /// delete to store 3 in both.
    /// </summary>
    public enum eActionComment { Add_Specification_Entry = 1, Edit_Specification, Delete_Specification }
    // Writes one row of the audit trail.
    public void Insert_AuditData(int UserId, string ActionTime, int ActionCategory, int RecordId, string TableName, int ActionComment, string Status)
    {
        AccessDB dbobj = new AccessDB();
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(7);
        dbobj.dbManager.AddParameters(0, "@UserId", UserId, ParameterDirection.Input, 0);
        // ActionTime is stored as the caller's string, not as a date. The tests parse it as
        // MM/dd/yy HH:mm.
        dbobj.dbManager.AddParameters(1, "@ActionTime", ActionTime, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(2, "@ActionCategory", ActionCategory, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(3, "@RecordId", RecordId, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(4, "@TableName", TableName, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(5, "@ActionComment", ActionComment, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(6, "@Status", Status, ParameterDirection.Input, 0);
        dbobj.dbManager.ExecuteNonQuery(CommandType.Text, "INSERT INTO tbAuditData (UserId, ActionTime, ActionCategory, RecordId, TableName, ActionComment, Status) VALUES (@UserId, @ActionTime, @ActionCategory, @RecordId, @TableName, @ActionComment, @Status)");
    }
}
