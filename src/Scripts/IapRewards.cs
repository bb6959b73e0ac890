// What an in-app purchase gives: a currency or item and how much of it.
public class IapRewards
{
    public string type;
    public long amount;

    public IapRewards(string type, long amount)
    {
        this.type = type;
        this.amount = amount;
    }
}
