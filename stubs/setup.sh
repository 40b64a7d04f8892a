#!/bin/sh
# Stand-in for the host software's installation: creates the registry key that the importer
# opens under HKEY_LOCAL_MACHINE\SOFTWARE, in Mono's registry. Run it as root.
mkdir -p /etc/mono/registry/LocalMachine/software/micromass/masslynx
