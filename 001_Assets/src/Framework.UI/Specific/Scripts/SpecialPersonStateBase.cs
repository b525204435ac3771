/// <summary>
/// Base for FSM states that keep the SpecialPerson they act on.
/// </summary>
public abstract class SpecialPersonStateBase: Framework.StateBase
{
    protected SpecialPerson SpecialPerson;

    public SpecialPersonStateBase(SpecialPerson specialPerson)
    {
        SpecialPerson = specialPerson;
    }

}
