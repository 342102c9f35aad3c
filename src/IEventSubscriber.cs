internal interface IEventSubscriber
{
}
