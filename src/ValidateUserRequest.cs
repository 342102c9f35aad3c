/*
 * CreateMessage builds a ValidateUser message from the user name held by AppContext and the token
 * held by User. HandleResponse reads the reply by position: index 0 is a success flag and indexes
 * 1 to 8 are the settings copied into a ValidateUserResponse. SetAnswer must be called first,
 * because the success callback casts the stored answer to the typed answer.
 */
using System;
using Authentication;
using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the server to validate the signed-in player, known by the token the sign-in service gave,
/// and answers with the player's settings.
/// </summary>
internal sealed class ValidateUserRequest : NetworkRequest, IAnswerOnComplete<ValidateUserResponse>
{
    public ValidateUserRequest() : base("User", "the user is not valid")
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ValidateUserResponse> serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    protected override Message CreateMessage()
    {
        return Message.Create("ValidateUser", AppContext.GetInstance().GetUserName(), User.Instance().AuthToken);
    }

    protected override void HandleResponse(Message response)
    {
        // A false flag fails the request with errorBody, and none of the settings are read.
        if (!response.GetBoolean(0))
        {
            Fail(new Exception(errorBody));
            return;
        }
        var result = new ValidateUserResponse
        {
            Country = response.GetString(1),
            CountryToLanguageIdPreference = response.GetString(2),
            LanguagePreference = response.GetString(3),
            LevelChangeSize = response.GetInt(4),
            TierChangeSize = response.GetInt(5),
            TodFreq = response.GetFloat(6),
            WeatherFreq = response.GetFloat(7),
            ExtraSetting = response.GetString(8)
        };
        // The result is stored in succeedCallback rather than delivered here.
        succeedCallback = () => ((IServiceAnswer<ValidateUserResponse>)answer).succeed(result);
    }
}
