/*
 * Stored template block entry keyed by an explicit Guid; archived rows stop blocking in
 * MessageBlockValidator.
 */
using System;
using TELTATRO.Data.Core;
using TELTATRO.Data.Core.DapperContrib;

namespace TELTATRO.Communication.Core.Model;

public class MessageBlock : PersistableEntityMinimal
{
    [ExplicitKey]
    public override Guid _id { get; set; }
        
    public bool IsArchived { get; set; }
    public string TemplateName { get; set; }
        
}
