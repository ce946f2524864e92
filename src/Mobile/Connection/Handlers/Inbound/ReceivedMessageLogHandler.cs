/*
 * Logs each received response or event and passes it on unchanged. Types outside
 * ProtoLogLevelHelper.TraceLoggedProtoTypes are logged at Info and offered to
 * UITestsResponseLogger. Trace-logged types are logged at Trace. The exception is a type in
 * LogFirstReceiving when test tools are shown: it is logged once at Info when it first arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Tools.Application.Configuration;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Connection.Connection.Channel;
using Mobile.Connection.Connection.Channel.Messages;
using Mobile.Connection.Connection.Pipelines;
using Mobile.Connection.Log;
using Mobile.Domain.Application.Configuration;

namespace Mobile.Connection.Handlers.Inbound
{
    public class ReceivedMessageLogHandler : InboundTransformer<ReceivedResponseOrEventPipelineMessage>
    {
        private readonly IBuildConfiguration _buildConfiguration;
        private readonly ILogger _logger;
        private readonly IProtoObjectLogger _protoObjectLogger;

        public ReceivedMessageLogHandler(LoggerFactory loggerFactory, IProtoObjectLogger protoObjectLogger,
                                         IBuildConfiguration buildConfiguration)
        {
            _protoObjectLogger = protoObjectLogger;
            _buildConfiguration = buildConfiguration;
            _logger = loggerFactory.GetLogger<ReceivedMessageLogHandler>();
        }

        /// <summary>
        /// Because this is an iterator, the logging runs only when the result is enumerated, and it
        /// runs again on each enumeration.
        /// </summary>
        protected override IEnumerable<IInboundPipelineMessage> Transform(
            ReceivedResponseOrEventPipelineMessage message)
        {
            object messageBody = message.ResponseOrEvent;
            Type messageBodyType = messageBody.GetType();
            if (!ProtoLogLevelHelper.TraceLoggedProtoTypes.Contains(messageBodyType))
            {
                _logger.Info("Received#{0}: {1}", message.CmdId,
                             _protoObjectLogger.GetLogMessageFor(messageBody));
                UITestsResponseLogger.Log(messageBody);
            }
            else if (_buildConfiguration.ShowTestTools && ProtoLogLevelHelper.LogFirstReceiving.Contains(messageBodyType))
            {
                _logger.Info("Received First Time #{0}: {1}", message.CmdId,
                             _protoObjectLogger.GetLogMessageFor(messageBody));
                // Removing the type from the shared static set makes this branch fire once per
                // type; after that the type falls through to Trace for every handler.
                ProtoLogLevelHelper.LogFirstReceiving.Remove(messageBodyType);
            }
            else
            {
                _logger.Trace("Received#{0}: {1}", message.CmdId,
                              _protoObjectLogger.GetLogMessageFor(messageBody));
            }

            // The message is returned as is, so this step never filters or replaces messages.
            yield return message;
        }
    }
}
